/*
 * Turns look input from a gamepad stick or the mouse into camera pitch and body yaw. Both devices
 * write the same _look value through their callbacks, and Update applies it each frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MouvementCamera : MonoBehaviour
{
    public float sensibiliteSouris = 100;
    private XboxController _gamepad;
    private KeyboardController _keyboard;
    public Transform _corpJoueur;
    private float xRotation;
    private Vector2 _look;
    void Start()
    {
        InitiateControl();    
    }
    private void InitiateControl()
    {
        _gamepad = new XboxController();
        _gamepad.PlayerControls.Enable();
        _gamepad.PlayerControls.Camera.performed += ctx => _look = ctx.ReadValue<Vector2>();
        _gamepad.PlayerControls.Camera.canceled += ctx => _look = Vector2.zero;

        _keyboard = new KeyboardController();
        _keyboard.PlayerControls.Enable();
        _keyboard.PlayerControls.MouseMouvement.performed += ctx => _look = ctx.ReadValue<Vector2>();
        _keyboard.PlayerControls.MouseMouvement.canceled += ctx => _look = Vector2.zero;
    }

    void Update()
    {
        float xInput = _look.x * sensibiliteSouris * Time.deltaTime;
        float yInput = _look.y * sensibiliteSouris * Time.deltaTime;

        // Subtracting y makes upward input tilt the view up, and the result is clamped to between
        // -80 and 69 degrees; e.g. y 1, sensitivity 100 and deltaTime 0.02 give 2 degrees per
        // frame.
        xRotation -= yInput;
        xRotation = Mathf.Clamp(xRotation, -80f, 69f);

        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        // Horizontal turning is applied to _corpJoueur, not to this camera transform.
        _corpJoueur.Rotate(Vector3.up * xInput);
    }
}
