/*
 * Builds the gamepad actions: left stick for movement, right stick for the camera, Start, both
 * triggers and both shoulders. Each InputAction stays disabled until Enable runs, and
 * PlayerControls.Enable does this for all seven.
 */
using UnityEngine.InputSystem;

public class XboxController
{
    public ActionsJoueur PlayerControls { get; } = new ActionsJoueur();

    public void Enable()
    {
        PlayerControls.Enable();
    }

    public class ActionsJoueur
    {
        /// <summary>
        /// The left stick already yields a Vector2, so Mouvement needs no composite here, unlike
        /// the keyboard version.
        /// </summary>
        public InputAction Mouvement { get; } = new InputAction("Mouvement", binding: "<Gamepad>/leftStick");
        public InputAction Camera { get; } = new InputAction("Camera", binding: "<Gamepad>/rightStick");
        public InputAction Pause { get; } = new InputAction("Pause", binding: "<Gamepad>/start");
        public InputAction RightTrigger { get; } = new InputAction("RightTrigger", binding: "<Gamepad>/rightTrigger");
        public InputAction LeftTrigger { get; } = new InputAction("LeftTrigger", binding: "<Gamepad>/leftTrigger");
        public InputAction RightBumper { get; } = new InputAction("RightBumper", binding: "<Gamepad>/rightShoulder");
        public InputAction LeftBumper { get; } = new InputAction("LeftBumper", binding: "<Gamepad>/leftShoulder");

        public void Enable()
        {
            foreach (InputAction action in new[] { Mouvement, Camera, Pause, RightTrigger, LeftTrigger, RightBumper, LeftBumper })
            {
                action.Enable();
            }
        }
    }
}
