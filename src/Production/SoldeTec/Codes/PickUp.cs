/*
 * Lets the player grab a rigidbody tagged "Interaction" in front of the main camera, carry it as a
 * child of the camera and launch it, with this object's own scale acting as a timer. Pressing the
 * right trigger or right mouse button runs Collect then Telek, and releasing runs Throw. While an
 * object is held, Shrink takes the scale down to 0 and then forces a Throw. Throw restarts the
 * scale at 0, and Growth brings it back to 1 before ResetShot allows the next grab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PickUp : MonoBehaviour
{
    /// <summary>
    /// Maximum length, in world units, of Collect's raycast from the main camera.
    /// </summary>
    public int distance = 3;
    private bool neToucheRien = true;
    /// <summary>
    /// Collect's raycast only hits colliders on these layers.
    /// </summary>
    [SerializeField]
    private LayerMask _layerABloquer;
    private XboxController _gamepad;
    private KeyboardController _keyboard;
    /// <summary>
    /// True while an object is held; set only by Telek when the target has a Rigidbody, and cleared
    /// by Throw.
    /// </summary>
    public bool _aUnItem;
    public GameObject _cam;
    private GameObject _gm;
    private CollisionEnnemie _collision;
    private Coroutine _coroutine;
    public float _shootForce = 5f;
    public float timeBewteenShooting;
    /// <summary>
    /// Blocks new grabs from a throw until Growth finishes, and while the component is disabled.
    /// </summary>
    private bool _peuGrab;
    public AudioSource _son;
    public AudioClip _grab;
    public AudioClip _push;
    private GestAudio _gest;

    void Awake()
    {
        _gest = GestAudio.instance;
        _son = GetComponent<AudioSource>();
        InitiateControl();
    }
    void InitiateControl()
    {
        _gamepad  = new XboxController();
        _gamepad.Enable();

        _keyboard = new KeyboardController();
        _keyboard.Enable();
    }
    private void TelekHandler(InputAction.CallbackContext ctx)
    {
        Telek();
        _gest.EnnemieSpawn(_son);
    }

    private void ThrowHandler(InputAction.CallbackContext ctx)
    {
        Throw();
        _gest.EnnemieDespawn(_son);
    }

    void OnDestroy()
    {
        _gamepad.PlayerControls.RightTrigger.performed -= TelekHandler;
        _gamepad.PlayerControls.RightTrigger.canceled -= ThrowHandler;

        _keyboard.PlayerControls.RightMouseButton.performed -= TelekHandler;
        _keyboard.PlayerControls.RightMouseButton.canceled -= ThrowHandler;
    }

    /// <summary>
    /// Subscribing here lets OnDisable remove the handlers and a later enable add them back without
    /// duplicates; the controllers already exist because Awake runs first.
    /// </summary>
    void OnEnable()
    {
        _gamepad.PlayerControls.RightTrigger.performed += TelekHandler;
        _gamepad.PlayerControls.RightTrigger.canceled += ThrowHandler;

        _keyboard.PlayerControls.RightMouseButton.performed += TelekHandler;
        _keyboard.PlayerControls.RightMouseButton.canceled += ThrowHandler;
        _peuGrab = true;
    }

    void OnDisable()
    {
        _peuGrab = false;
        _gamepad.PlayerControls.RightTrigger.performed -= TelekHandler;
        _gamepad.PlayerControls.RightTrigger.canceled -= ThrowHandler;

        _keyboard.PlayerControls.RightMouseButton.performed -= TelekHandler;
        _keyboard.PlayerControls.RightMouseButton.canceled -= ThrowHandler;
    }

    private void Telek()
    {
        Collect();

        // A grab needs empty hands, a target that Collect has just found, and no cooldown in
        // progress.
        if (_aUnItem == false && _gm != null && _peuGrab == true)
        {
            _son.PlayOneShot(_grab);
            if (_gm.GetComponent<Rigidbody>())
            {
                _aUnItem = true;
                // With the body kinematic and gravity off, it follows the camera through the
                // parenting below instead of being simulated.
                _gm.GetComponent<Rigidbody>().isKinematic = true;
                _gm.GetComponent<Rigidbody>().useGravity = false;
                _gm.transform.parent = _cam.transform;
                _collision = _gm.AddComponent<CollisionEnnemie>();

                if (_coroutine == null)
                {
                    _coroutine = StartCoroutine(Shrink());
                }
            }
        }
    }

    private void Throw()
    {
        if (_aUnItem == true && _gm != null)
        {
            _son.PlayOneShot(_push);
            _aUnItem = false;
            // The direction is not normalised and the impulse is divided by mass, e.g. offset
            // length 2, _shootForce 5 and mass 2 give an impulse of 5.
            Vector3 directionWithoutSpread = _gm.transform.position - transform.position;
            if (_gm.GetComponent<Rigidbody>())
            {
                Rigidbody rbN = _gm.GetComponent<Rigidbody>();
                rbN.isKinematic = false;
                rbN.useGravity = true;
                _gm.transform.forward = directionWithoutSpread;
                rbN.AddForce(directionWithoutSpread * _shootForce / rbN.mass, ForceMode.Impulse);
                _gm.transform.parent = null;
                _gm = null;
            }

            transform.localScale = Vector3.zero;
            _peuGrab = false;
            // Stopping a running Shrink keeps it from reaching its own Throw call during the
            // cooldown.
            if (_coroutine != null)
                {
                    StopCoroutine(_coroutine);
                    _coroutine = StartCoroutine(Growth());
                }
                else
                {
                    _coroutine = StartCoroutine(Growth());
                }
        }
    }

    IEnumerator Growth()
    {
        // Each frame adds Time.deltaTime / timeBewteenShooting, so with 0.5 s the scale reaches 1
        // in about half a second; the last step can leave it slightly above 1.
        while (transform.localScale.x < 1)
        {
            float scale = transform.localScale.x + (Time.deltaTime / timeBewteenShooting);
            transform.localScale = new Vector3(scale, scale, scale);
            yield return new WaitForEndOfFrame();
        }
        ResetShot();
    }

    IEnumerator Shrink()
    {
        // Shrink uses the same rate in the other direction, so from a scale of 1 an object can be
        // held for about timeBewteenShooting seconds before Throw is forced.
        while (transform.localScale.x > 0)
        {
            float scale = transform.localScale.x - (Time.deltaTime / timeBewteenShooting);
            transform.localScale = new Vector3(scale, scale, scale);
            yield return new WaitForEndOfFrame();
        }
        Throw();
    }

    private void ResetShot()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }

        _coroutine = null;
        _peuGrab = true;
    }

    private void Collect()
    {
        Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);

        RaycastHit hit;
        // A held object keeps its reference; otherwise the old target is dropped, so a miss leaves
        // _gm null.
        if (!_aUnItem)
        {
            _gm = null;
        }

        if (Physics.Raycast(ray, out hit, distance, _layerABloquer))
        {
            neToucheRien = hit.collider == null;

            if (hit.transform)
            {
                if (hit.collider.gameObject.tag == "Interaction")
                {
                    _gm = hit.collider.gameObject;
                }
            }
        }
    }
}
