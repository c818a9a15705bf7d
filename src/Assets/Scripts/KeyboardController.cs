/*
 * Builds the keyboard-and-mouse actions the player code reads: a WASD vector, mouse delta, Escape,
 * both mouse buttons, E and Q. New InputActions start disabled, so Enable must run before any of
 * them reports input.
 */
using UnityEngine.InputSystem;

public class KeyboardController
{
    public ActionsJoueur PlayerControls { get; } = new ActionsJoueur();

    public void Enable()
    {
        PlayerControls.Enable();
    }

    public class ActionsJoueur
    {
        public InputAction Mouvement { get; } = new InputAction("Mouvement");
        public InputAction MouseMouvement { get; } = new InputAction("MouseMouvement", binding: "<Mouse>/delta");
        public InputAction Pause { get; } = new InputAction("Pause", binding: "<Keyboard>/escape");
        public InputAction RightMouseButton { get; } = new InputAction("RightMouseButton", binding: "<Mouse>/rightButton");
        public InputAction LeftMouseButton { get; } = new InputAction("LeftMouseButton", binding: "<Mouse>/leftButton");
        public InputAction E { get; } = new InputAction("E", binding: "<Keyboard>/e");
        public InputAction Q { get; } = new InputAction("Q", binding: "<Keyboard>/q");

        public ActionsJoueur()
        {
            // Mouvement gets its bindings here as a 2D vector composite: W alone reads (0, 1) and
            // A alone reads (-1, 0).
            Mouvement.AddCompositeBinding("2DVector").With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
        }

        public void Enable()
        {
            // An action left out of this array would stay disabled and read nothing.
            foreach (InputAction action in new[] { Mouvement, MouseMouvement, Pause, RightMouseButton, LeftMouseButton, E, Q })
            {
                action.Enable();
            }
        }
    }
}
