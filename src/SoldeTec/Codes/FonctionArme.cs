/*
 * Fires a physics projectile from attackPoint toward whatever sits at the centre of fpsCam's view
 * when the right trigger or right mouse button is pressed. Each shot sets this object's scale to
 * 0, and Growth grows it back over timeBewteenShooting seconds. Only after that does ResetShot
 * refill the magazine and set readyToShoot again, so the regrowth sets the spacing between shots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class FonctionArme : MonoBehaviour
{
    public GameObject bullet;
    public float shootForce;
    public float upwardForce;
    public float timeBewteenShooting, spread, reloadTime, timeBetweenShots;
    public int magazineSize, bulletsPerTap;
    public bool allowButtonHold, allorInvoke = true;
    private int bulletsLeft;
    private bool shooting, readyToShoot, reloading;
    public Camera fpsCam;
    public Transform attackPoint;
    private AudioSource _son;
    public AudioClip _sonTir;
    private Coroutine _growth;
    private bool _pause;
    private XboxController _gamepad;
    private KeyboardController _keyboard;
    private bool _canShoot;
    private Animator _anim;
    private GestAudio _gest;

    void Awake()
    {
        _gest = GestAudio.instance;
        // The magazine starts full, and ResetShot refills it after every regrowth.
        bulletsLeft = magazineSize;
        _anim = GetComponentInParent<Animator>();
        readyToShoot = true;
        _son = GetComponent<AudioSource>();
        InitiateControl();
    }

    private void InitiateControl()
    {
        _gamepad = new XboxController();
        _gamepad.Enable();
        // Only the press is handled. These handlers stay subscribed while the component is
        // disabled, so _canShoot is what blocks firing then.
        _gamepad.PlayerControls.RightTrigger.performed += TirHandler;

        _keyboard = new KeyboardController();
        _keyboard.Enable();
        _keyboard.PlayerControls.RightMouseButton.performed += TirHandler;
    }

    private void OnEnable()
    {
        _canShoot = true;
        _gest.EnnemieSpawn(_son);
    }

    private void OnDisable()
    {
        _canShoot = false;

        if(_gest != null)
        {
            _gest.EnnemieDespawn(_son);
        }
        
    }

    private void TirHandler(InputAction.CallbackContext ctx)
    {
        MyInput();
    }
    
    void OnDestroy()
    {
        _gamepad.PlayerControls.RightTrigger.performed -= TirHandler;
        _keyboard.PlayerControls.RightMouseButton.performed -= TirHandler;
    }


    private void MyInput()
    {
        // From a shot until Growth ends, readyToShoot is false, so extra presses are dropped
        // rather than queued.
        if(readyToShoot && !reloading && bulletsLeft > 0 && _canShoot)
        {
            _anim.SetTrigger("Magie");
            Shoot();
        }
    }

    private void Shoot()
    {
        readyToShoot = false;
        Ray ray = fpsCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;


        Vector3 targetPoint;
        if (Physics.Raycast(ray, out hit))
        {
            // Hits on objects tagged Player, "Arnme" or MainCamera are ignored, and the shot aims
            // at the point 95 units along the ray, the same point used when nothing is hit.
            if(hit.collider.tag != "Player" && hit.collider.tag != "Arnme" && hit.collider.tag != "MainCamera")
            {
                targetPoint = hit.point;
            }
            else
            {
                targetPoint = ray.GetPoint(95);
            }
        }
        else
        {
            targetPoint = ray.GetPoint(95);
        }

        // After normalising, the impulse is always shootForce, however far the target point is.
        Vector3 directionWithoutSpread = targetPoint - attackPoint.position;
        GameObject currentBullet = Instantiate(bullet, attackPoint.position, Quaternion.identity);
        _son.PlayOneShot(_sonTir);
        currentBullet.transform.forward = directionWithoutSpread.normalized;
        currentBullet.GetComponent<Rigidbody>().AddForce(directionWithoutSpread.normalized * shootForce, ForceMode.Impulse);

        bulletsLeft--;
       
       // Growth, and through it ResetShot, starts only when allorInvoke is true, so readyToShoot
       // comes back only in that case.
       if(allorInvoke)
        {
            allorInvoke = false;
            transform.localScale = Vector3.zero;
            _growth = StartCoroutine(Growth());
        }

    }
    IEnumerator Growth()
    {
        while(transform.localScale.x < 1)
        {
            float scale = transform.localScale.x + (Time.deltaTime/timeBewteenShooting);
            transform.localScale = new Vector3(scale, scale, scale);
            yield return new WaitForEndOfFrame();
        }
        ResetShot();
    }

    private void ResetShot()
    {
        allorInvoke = true;
        // This sets the scale to exactly 1, removing any overshoot from Growth's last step.
        transform.localScale = Vector3.one;
        if(_growth != null)
        {
            StopCoroutine(_growth);
        }
        _growth = null;
        bulletsLeft = magazineSize;
        readyToShoot = true;
    }
}
