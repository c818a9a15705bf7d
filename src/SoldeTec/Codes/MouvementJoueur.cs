/*
 * Moves the player with a CharacterController and toggles a pause menu. Gamepad and keyboard both
 * write their latest 2D move value into _move and reset it to zero on cancel, and Update reads it
 * each frame. While monUI is active, move input is ignored but gravity still applies, and the
 * cursor is shown and unlocked. The AudioSource plays only while there is move input, and it is
 * registered with GestAudio for the object's lifetime.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MouvementJoueur : MonoBehaviour
{
    public float _hauteurSaut = 3f;
    public float distanceSol = 0.4f;
    public float vitesse = 12f;
    public float gravite = -9.81f;
    private XboxController _gamepad;
    private KeyboardController _keyboard;
    public CharacterController _controller;
    private AudioSource _son;
    public Transform sol;
    public LayerMask maskSol;
    private Vector2 _move;
    private float x;
    private float z;
    private Vector3 velocite;
    private bool estAuSol;
    public GameObject monUI;
    private GestAudio _gest;
    void Awake()
    {
        _gest = GestAudio.instance;
        _son = GetComponent<AudioSource>();
        InitiateControl();
        _gest.EnnemieSpawn(_son);
    }

    private void InitiateControl()
    {
        // The game starts unpaused, so the cursor begins hidden and locked to match Pause's
        // unpaused state.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        _gamepad = new XboxController();
        _gamepad.PlayerControls.Enable();
        _gamepad.PlayerControls.Mouvement.performed += ctx => _move = ctx.ReadValue<Vector2>();
        _gamepad.PlayerControls.Mouvement.canceled += ctx => _move = Vector2.zero;
        
        _gamepad.PlayerControls.Pause.performed += PauseHandler;

        _keyboard = new KeyboardController();
        _keyboard.PlayerControls.Enable();
        _keyboard.PlayerControls.Mouvement.performed += ctx => _move = ctx.ReadValue<Vector2>();
        _keyboard.PlayerControls.Mouvement.canceled += ctx => _move = Vector2.zero;

        _keyboard.PlayerControls.Pause.performed += PauseHandler;
    }

    private void PauseHandler(InputAction.CallbackContext ctx)
    {
        Pause();
    }
    public void Pause()
    {
        monUI.SetActive(!monUI.activeInHierarchy);
        // The pause state is read back after the toggle, so the cursor settings follow what the
        // menu actually shows.
        bool pause = monUI.activeInHierarchy;
        Cursor.visible = pause;

        if(pause)
        {
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    void OnDisable()
    {
        // Only the pause handlers are removed here; the movement lambdas stay attached.
        _gamepad.PlayerControls.Pause.performed -= PauseHandler;
        _keyboard.PlayerControls.Pause.performed -= PauseHandler;
    }

    void Update()
    {
        // The player counts as grounded when any collider on maskSol lies within distanceSol of
        // the sol point.
        estAuSol = Physics.CheckSphere(sol.position, distanceSol, maskSol);
        if(estAuSol && velocite.y  < 0)
        {
            // Landing replaces the built-up falling speed with a small fixed downward value, so it
            // doesn't keep growing while standing.
            velocite.y = -2;
        }

        x = z = 0f;
        if(!monUI.activeInHierarchy)
        {
            x = _move.x;
        }

        if(!monUI.activeInHierarchy)
        {
            z = _move.y;
        }

        if(x != 0f || z != 0f)
        {
            _son.enabled = true;
        }
        else
        {
            _son.enabled = false;
        }

        // The input is mapped onto the player's own right and forward axes, so "up" moves the
        // player in the direction it faces.
        Vector3 mouvement = transform.right * x + transform.forward * z;
        _controller.Move(mouvement * vitesse * Time.deltaTime);

        // Gravity builds vertical speed each frame; for example, -9.81 × 0.02 s adds -0.196.
        // Horizontal and vertical motion are applied in separate Move calls.
        velocite.y += gravite * Time.deltaTime;
        _controller.Move(velocite * Time.deltaTime);
    }
    void OnDestroy()
    {
        _gest.EnnemieDespawn(_son);
    }
}
