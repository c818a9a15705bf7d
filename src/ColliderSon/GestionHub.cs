/*
 * Sets up the hub scene. On Awake it loads the saved player through _item, turns on its weapons,
 * registers this AudioSource with the shared GestAudio, fills the score texts, puts every listed
 * enemy into the flee state facing the player, and leaves only the hub music track playing. Start
 * then replays one body per recorded kill through the Spawn coroutine, opens each door whose level
 * flag is set, and plays the intro while kills are below _set2. OnDestroy unregisters the same
 * AudioSource, so registration and unregistration stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using TMPro;
public class GestionHub : MonoBehaviour
{
    public ItemRecuperer _item;
    public GameObject _beep;

    public List<EnnemieEtatManager> _ennemie;

    private GestAudio _audio;

    public AudioClip _intro;
    public AudioClip _fin;
    private AudioSource _source;

    public TextMeshProUGUI _text;
    public TextMeshProUGUI _textSet1;
    public TextMeshProUGUI _textSet2;
    public Transform _spawn;

    public Animator _anim;
    public Animator _anim2;

    public Transform _posJoueur;
    void Awake()
    {
        _audio = GestAudio.instance;
        if(_item != null)
        {
            _item.LoadPlayer();
            _item.ActiverLesArmes();
            _source = GetComponent<AudioSource>();

            _audio.EnnemieSpawn(_source);
            if(_textSet1 != null)
            {
                _textSet1.text = _item._set1.ToString();
            }
            if(_textSet2 != null)
            {
                _textSet2.text = _item._set2.ToString();
            }
            
        }
        
        // The flee state has to be set here, before any enemy's first Update, because the manager
        // forwards every frame to its current state.
        foreach(EnnemieEtatManager ennemieEtat in _ennemie)
        {
            ennemieEtat.ChangerEtat(ennemieEtat.flee);

            if(_posJoueur != null)
                ennemieEtat._pos = _posJoueur;
            
        }

        if(_text != null && _item != null)
        {
            _text.text = _item._nbTuer.ToString();
        }

        _audio.ChangerEtatLecturePiste(TypePiste.Hub,true);
        _audio.ChangerEtatLecturePiste(TypePiste.Arene,false);
        _audio.ChangerEtatLecturePiste(TypePiste.Float,false);
    }

    void Start() 
    {
         if(_item != null)
        {

            StartCoroutine(Spawn());

                if(_item._niv1)
                {
                    _anim.SetTrigger("Door");

                }

                if(_item._niv2)
                {
                    _source.PlayOneShot(_fin);
                    _anim2.SetTrigger("Door");
                }
        }  

        if(_intro != null && _item != null && _item._nbTuer < _item._set2)
        {
            _source.PlayOneShot(_intro);
        }
        

    }

    IEnumerator Spawn()
    {
        // This runs _nbTuer times, with i going from 0 to _nbTuer-1: for example, 3 kills give 3
        // bodies spaced 0.3 s apart, and zero or negative gives none.
        for (int i = 0; i <= _item._nbTuer-1; i++)
        {
            var go = Instantiate(_beep,_spawn.position,Quaternion.identity);
            // The body stays where it spawned, so its agent is removed before it is switched to
            // the dead state.
            Destroy(go.GetComponent<NavMeshAgent>());
            var ennemieEtat = go.GetComponent<EnnemieEtatManager>();

            ennemieEtat._pos = _spawn;

            ennemieEtat.ChangerEtat(ennemieEtat.mort);

            yield return new WaitForSeconds(0.3f);
        }
    }

    void OnDestroy()
    {
        _audio.EnnemieDespawn(_source);
    }

    
}
