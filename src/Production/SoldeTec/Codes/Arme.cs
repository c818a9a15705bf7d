/*
 * Runs the player's melee weapons. Gamepad and keyboard actions both call the same two handlers:
 * one cycles the active weapon and one starts an attack. Cycling steps an index into _weapon, with
 * the usable range set by kill-count thresholds read from ItemRecuperer, and then shows only the
 * selected weapon. Attacking makes the active weapon's BoxCollider a trigger and fires a matching
 * animator trigger. DeactiverCollider and Son are public entry points that clear that trigger and
 * play the swing clip. The AudioSource is registered with GestAudio in Awake and unregistered in
 * OnDestroy, where the input callbacks are also removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
public class Arme : MonoBehaviour
{
    private XboxController _gamepad;
    private KeyboardController _keyboard;
    private Animator _animG;
    public List<GameObject> _weapon;
    /// <summary>
    /// Index into _weapon of the selected weapon. Weapon visibility only changes when cycling, so
    /// before the first cycle it comes from the scene.
    /// </summary>
    private int _armeActive = 0;
    public ItemRecuperer _item;
    private AudioSource _son;
    public AudioClip _swing;
    private GestAudio _audio;

    void Awake()
    {
        _audio = GestAudio.instance;
        _son = GetComponent<AudioSource>();
        _audio.EnnemieSpawn(_son);
        _item = GetComponentInParent<ItemRecuperer>();
        _animG = GetComponent<Animator>();
        InitiateControl();
    }

    private void InitiateControl()
    {
        _gamepad = new XboxController();
        _gamepad.PlayerControls.Enable();
        _gamepad.PlayerControls.LeftBumper.performed += NextWeaponHandler;
        _gamepad.PlayerControls.LeftTrigger.performed += AttaqueHandler;
        
        _keyboard = new KeyboardController();
        _keyboard.PlayerControls.Enable();
        _keyboard.PlayerControls.Q.performed += NextWeaponHandler;
        _keyboard.PlayerControls.LeftMouseButton.performed += AttaqueHandler;
    }

    private void NextWeaponHandler(InputAction.CallbackContext ctx)
    {
        NextWeapon();
    }

    private void AttaqueHandler(InputAction.CallbackContext ctx)
    {
        Attaque();
    }

    private void NextWeapon()
    {
        _armeActive++;
        // The kill count unlocks slots: at or above _set2, indices 0–2 cycle; at or above _set1,
        // indices 0–1; otherwise only 0. For example, with two slots unlocked and index 1, the
        // increment gives 2, which wraps to 0.
        if(_item._nbTuer >= _item._set2)
        {
            if(_armeActive == 3)
            {
                _armeActive = 0;
            }
        }
        else if (_item._nbTuer >= _item._set1)
        {
            if(_armeActive == 2)
            {
                _armeActive = 0;
            }
        }
        else
        {
            _armeActive = 0;
        }

        DeactiverArme();
    }
    private void Attaque()
    {
        // A trigger collider reports overlaps through OnTriggerEnter, which is how a CaC component
        // on the weapon applies its damage.
        _weapon[_armeActive].GetComponent<BoxCollider>().isTrigger = true;
        // The trigger name is built from the index, giving "Attaque0", "Attaque1" or "Attaque2".
        _animG.SetTrigger("Attaque"+_armeActive);
    }
    private void DeactiverArme()
    {
        for (int i = 0; i < _weapon.Count; i++)
        {
            if(i != _armeActive)
            {
                _weapon[i].SetActive(false);
            }
            else
            {
               _weapon[i].SetActive(true);
            }
        }
    }
    public void DeactiverCollider()
    {
        _weapon[_armeActive].GetComponent<BoxCollider>().isTrigger = false;
    }

    public void Son()
    {
        _son.PlayOneShot(_swing);
    }


    void OnDestroy()
    {
        // These remove the same handler methods bound in InitiateControl, so input events stop
        // reaching this destroyed component.
        _gamepad.PlayerControls.LeftBumper.performed -= NextWeaponHandler;
        _gamepad.PlayerControls.LeftTrigger.performed -= AttaqueHandler;

        _keyboard.PlayerControls.Q.performed -= NextWeaponHandler;
        _keyboard.PlayerControls.LeftMouseButton.performed -= AttaqueHandler;

        _audio.EnnemieDespawn(_son);
    }
}
