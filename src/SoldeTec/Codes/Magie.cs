/*
 * Cycles the player's magic weapons with the gamepad right bumper or the keyboard E key, using the
 * same kill-count unlocks as Arme. Slot 1 holds a PickUp, while the other slots hold a
 * FonctionArme. Showing or hiding a slot therefore toggles that component and the first child
 * MeshRenderer, and the GameObjects stay active. The FonctionArme that was enabled last is kept in
 * _delaiFeu. Each frame, the animator's "HasObj" flag follows _pickUp._aUnItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Magie : MonoBehaviour
{
    private Animator _animG;
    public List<GameObject> _weapon;
    private int _armeActive = 0;
    public PickUp _pickUp;
    public FonctionArme _delaiFeu;
    private ItemRecuperer _item;
    private XboxController _gamepad;
    private KeyboardController _keyboard;
    private AudioSource _son;
    public AudioClip _feu;
    private GestAudio _audio;

    void Awake()
    {
        _item = GetComponentInParent<ItemRecuperer>();
        _animG = GetComponent<Animator>();
        InitiateControl();
    }
    private void InitiateControl()
    {
        _gamepad = new XboxController();
        _gamepad.PlayerControls.Enable();
        _gamepad.PlayerControls.RightBumper.performed += NextWeaponHandler;

        _keyboard = new KeyboardController();
        _keyboard.PlayerControls.Enable();
        _keyboard.PlayerControls.E.performed += NextWeaponHandler;
    }

    private void NextWeaponHandler(InputAction.CallbackContext ctx)
    {
        NextWeapon();
    }

    private void NextWeapon()
    {
        _armeActive++;
        // For example, with kills at or above _set1 but below _set2 and index 1, the increment
        // gives 2, which wraps back to 0.
        if(_item._nbTuer >= _item._set2)
        {
            if(_armeActive == 3)
            {
                _armeActive = 0;
            }
        }
        else if(_item._nbTuer >= _item._set1)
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
    }
    void Update()
    {
        // _pickUp must be assigned, because it is read every frame.
        _animG.SetBool("HasObj", _pickUp._aUnItem);
    }
    private void DeactiverArme()
    {
        for (int i = 0; i < _weapon.Count; i++)
        {
            if(i != _armeActive)
            {
                // This code requires a FonctionArme on every slot except 1 and a PickUp on slot 1;
                // otherwise GetComponent returns null here.
                if(i != 1)
                {
                    _weapon[i].GetComponent<FonctionArme>().enabled = false;
                }
                else
                {
                   _weapon[i].GetComponent<PickUp>().enabled = false;
                }

                _weapon[i].GetComponentInChildren<MeshRenderer>().enabled = false;
            }
            else
            {
                if(i != 1)
                {
                    FonctionArme _weaponM = _weapon[i].GetComponent<FonctionArme>();
                    _weaponM.enabled = true;
                    // This runs only when a FonctionArme slot is selected, so choosing slot 1
                    // leaves _delaiFeu pointing at the previous weapon.
                    _delaiFeu = _weaponM;

                    _weapon[i].GetComponentInChildren<MeshRenderer>().enabled = true;
                }
                else
                {
                   _weapon[i].GetComponent<PickUp>().enabled = true;
                   _weapon[i].GetComponentInChildren<MeshRenderer>().enabled = true;
                }
                
            }
        }
    }
    public void DeactiverCollider()
    {
        // This requires a BoxCollider on the selected slot's object.
        _weapon[_armeActive].GetComponent<BoxCollider>().isTrigger = false;
    }
    void OnDestroy()
    {
        _gamepad.PlayerControls.RightBumper.performed -= NextWeaponHandler;
        _keyboard.PlayerControls.E.performed -= NextWeaponHandler;
    }
}
