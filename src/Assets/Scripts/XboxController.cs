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
        public InputAction Mouvement { get; } = new InputAction("Mouvement", "<Gamepad>/leftStick");
        public InputAction Camera { get; } = new InputAction("Camera", "<Gamepad>/rightStick");
        public InputAction Pause { get; } = new InputAction("Pause", "<Gamepad>/start");
        public InputAction RightTrigger { get; } = new InputAction("RightTrigger", "<Gamepad>/rightTrigger");
        public InputAction LeftTrigger { get; } = new InputAction("LeftTrigger", "<Gamepad>/leftTrigger");
        public InputAction RightBumper { get; } = new InputAction("RightBumper", "<Gamepad>/rightShoulder");
        public InputAction LeftBumper { get; } = new InputAction("LeftBumper", "<Gamepad>/leftShoulder");

        public void Enable()
        {
            foreach (InputAction action in new[] { Mouvement, Camera, Pause, RightTrigger, LeftTrigger, RightBumper, LeftBumper })
            {
                action.Enable();
            }
        }
    }
}
