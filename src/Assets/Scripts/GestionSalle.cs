/*
 * Runs an arena room. On start it switches the music from the hub track to the room's track, loads
 * the player and spawns cheering creatures that flee the player. It then opens the first door and
 * spawns waves of hostile creatures. A countdown runs only while hostile creatures remain; at
 * zero, spawning stops, and once the room is empty the next door jingle plays and the countdown
 * resets. Each spawned creature carries three events wired back to this class, which move it
 * between the hostile and friendly lists, choose its target and count kills toward two weapon
 * unlock thresholds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using TMPro;

public class GestionSalle : MonoBehaviour
{
    [Header("Lien perso/ennemie")]
    public GameObject _Beep;
    public GameObject _joueur;
    [Header("List des position Ennemie")]
    public List<Transform> _pos1;
    public List<Transform> _pos2;
    public List<Transform> _posCher;
    /// <summary>
    /// Hostile creatures spawned by this room; their count drives the countdown and the spawn cap.
    /// </summary>
    private List<GameObject> _ennemies;
    /// <summary>
    /// Targets for hostile creatures: the player, added in Start, and creatures that switched
    /// sides.
    /// </summary>
    private List<GameObject> _amis;

    [Header("le parent des ennemie")]
    public Transform _parent;

    private ItemRecuperer _item;
    public ItemRecuperer item
    {
        get
        {
            return _item;
        }
    }
    [Header("le temp entre chaque manche")]
    public float _tempTotal;
    private float _tempRestant;

    private GestionScene _scene;

    private AudioSource _source;
    [Header("bool utile a savoir quelle salle on est")]
    public bool _debloque2;
    [Header("List utile pour la progression du niveaux")]
    private int _etapeRendu;
    public List<AudioClip> _clip;
    public List<Animator> _open;
    /// <summary>
    /// Makes the end of the countdown advance _etapeRendu only once, even though Update sees the
    /// expired timer every frame.
    /// </summary>
    private bool _changeNum;
    private Coroutine _coSpawn;
    private Coroutine _coSon
    { get; set; }
    public List<TextMeshProUGUI> _timer;
    public AudioClip _sonPorte;
    public AudioClip _sonWinna;
    public AudioClip _unlock;
    private GestAudio _gest;
    public GameObject _popUp;
    /// <summary>
    /// Set once its kill threshold is reached, so the unlock popup and sound play once per
    /// threshold.
    /// </summary>
    private bool _aActiver1;
    private bool _aActiver2;
    public NavBaker _baker;
    void Start()
    {
        _gest = GestAudio.instance;
        _gest.ChangerEtatLecturePiste(TypePiste.Hub, false);
        if (_debloque2)
        {
            _gest.ChangerEtatLecturePiste(TypePiste.Float, true);
        }
        else
        {
            _gest.ChangerEtatLecturePiste(TypePiste.Arene, true);
        }
        _tempRestant = _tempTotal;
        // The source must be set before GererSon starts, because the coroutine's first step plays
        // through it right away. Registering it keeps it at the global volume.
        _source = GetComponent<AudioSource>();
        _gest.EnnemieSpawn(_source);
        _item = _joueur.GetComponent<ItemRecuperer>();
        _scene = GetComponent<GestionScene>();
        _item.LoadPlayer();
        _item.ActiverLesArmes();
        _ennemies = new List<GameObject>();
        _amis = new List<GameObject>();
        _amis.Add(_joueur);
        // Thresholds already reached in the loaded data count as unlocked, so their popup doesn't
        // show again.
        if (_item._nbTuer >= _item._set1)
        {
            _aActiver1 = true;
        }
        if (_item._nbTuer >= _item._set2)
        {
            _aActiver2 = true;
        }
        _coSon = StartCoroutine(GererSon(true, _pos1, true));
        // Cheering creatures are not added to _ennemies, so they don't keep the countdown running
        // and don't count as kills.
        foreach (Transform item in _posCher)
        {
            EnnemieEtatManager _proie = Instantiate(_Beep, item.position, Quaternion.identity).GetComponent<EnnemieEtatManager>();
            _proie._pos = _joueur.transform;
            _proie._cheer = true;
            _proie.ChangerEtat(_proie.flee);
        }
    }
    private void OnDestroy()
    {
        // Start may not have run, so the null check comes before the source is unregistered.
        if (_gest != null)
        {
            _gest.EnnemieDespawn(_source);
        }
    }
    private void InstancierEnnemie(Vector3 pos)
    {

        // Each creature gets its own events. _event moves it to the friendly side through
        // ChangerCible, _die retargets it through CibleEnnemie and _dieFoReal counts the kill
        // through Supression.
        MyGameObjectEvent _ennemieEvent = new MyGameObjectEvent();
        MyGameObjectEvent _ennemieDie = new MyGameObjectEvent();
        MyGameObjectEvent _ennemieDieReal = new MyGameObjectEvent();
        GameObject instance = Instantiate(_Beep, pos, Quaternion.identity);
        EnnemieEtatManager _ennemieState = instance.GetComponent<EnnemieEtatManager>();
        _ennemieState.ChangerEtat(_ennemieState.attaque);
        _ennemieState._pos = _joueur.transform;
        _ennemies.Add(instance);
        _ennemieEvent.AddListener(ChangerCible);
        _ennemieState._event = _ennemieEvent;
        _ennemieDie.AddListener(CibleEnnemie);
        _ennemieState._die = _ennemieDie;
        _ennemieDieReal.AddListener(Supression);
        _ennemieState._dieFoReal = _ennemieDieReal;
        instance.transform.parent = _parent;
    }
    /// <summary>
    /// Plays the current step's jingle and waits for its full length, then opens that step's door
    /// with the door sound. It can also spawn one creature at each point in list and start the
    /// timed spawner.
    /// </summary>
    public IEnumerator GererSon(bool instancierListe,List<Transform> list, bool lancerSpawn)
    {
        //on joue la musique pour la porte
        _source.PlayOneShot(_clip[_etapeRendu]);
        yield return new WaitForSeconds(_clip[_etapeRendu].length);
        //on set le trigger pour ouvrir la porte
        _open[_etapeRendu].SetTrigger("Door");
        _source.PlayOneShot(_sonPorte);
        if (instancierListe)
        {
            foreach (var item in list)
            {
                InstancierEnnemie(item.position);
            }
        }
        if (lancerSpawn)
        {
            //on instantie les beeps
            _coSpawn = StartCoroutine(GererInstance(2, list));
        }
        
    }
    public IEnumerator GererInstance(float delai,List<Transform> list)
    {
        // Stops once the countdown drops below zero; Update also stops it. The point is picked
        // before the wait. With 4 points, a creature spawns every 2 seconds while 4 or fewer are
        // alive, so at most 5 are alive at once.
        while (_tempRestant >= 0)
        {
            int rand = Random.Range(0, list.Count);
            yield return new WaitForSeconds(delai);
            if (_ennemies.Count <= list.Count) 
            {
                InstancierEnnemie(list[rand].position);
            }      
        }
    }
    private void ResetWave()
    {
        _tempRestant = _tempTotal;
    }
    private void Bake()
    {
        _baker.StartMesh();
    }
    /// <summary>
    /// Closes the current door, moves to the next step and starts timed spawning on _pos2. It also
    /// spawns one creature at each _pos2 point right away.
    /// </summary>
    public void NextManche()
    {
        //on joue la musique porte et on ferme l'ancienne porte
        _open[_etapeRendu].SetTrigger("Close");
        _source.PlayOneShot(_sonPorte);
        _etapeRendu++;
        _coSpawn = StartCoroutine(GererInstance(2, _pos2));
        foreach (var item in _pos2)
        {
            
            InstancierEnnemie(item.position);          
        }
    }
    public void Active()
    {
        Bake();
    }
    private void Update()
    {
        // The countdown pauses while no hostile creature exists, so it starts only after the first
        // wave arrives.
        if (_ennemies.Count != 0)
        {
            _tempRestant -= Time.deltaTime;
        }
        if (_tempRestant <= 0)
        {
            StopCoroutine(_coSpawn);
            StopCoroutine(_coSon); 
            if (!_changeNum)
            {
                _changeNum = true;
                _etapeRendu++;
            }
            // Once the timer has run out and the room is empty, the next jingle and door play
            // without spawning and the timer resets. It then holds until NextManche spawns more
            // creatures.
            if (_ennemies.Count <= 0)
            {
                //on replay la musique et relance le temps pour les prochain beep
                _coSon = StartCoroutine(GererSon(false, _pos1, false));
                ResetWave();
            }
        }
        DisplayTime(_tempRestant);
    }
    private void DisplayTime(float timeDisplay)
    {
        if (timeDisplay < 0)
        {
            timeDisplay = 0;
        }
        // For example, 125.7 seconds shows as 02:05; negative values show as 00:00.
        float minutes = Mathf.FloorToInt(timeDisplay / 60);
        float seconds = Mathf.FloorToInt(timeDisplay % 60);
        foreach (var item in _timer)
        {
            item.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }

    }
    /// <summary>
    /// A creature that switched sides leaves _ennemies, joins _amis once and targets the nearest
    /// hostile left. It starts from a random one and swaps to any hostile that is as close or
    /// closer, so a tie goes to the later entry. With no hostile left, it targets itself.
    /// </summary>
    private void ChangerCible(GameObject ennemie)
    {
        _ennemies.Remove(ennemie);
        if (!_amis.Contains(ennemie))
        {
            _amis.Add(ennemie);
        }

        EnnemieEtatManager _ennemieState = ennemie.GetComponent<EnnemieEtatManager>();
        int rand = Random.Range(0, _ennemies.Count);
        if (_ennemies.Count != 0)
        {
            _ennemieState._pos = _ennemies[rand].transform;
        }
        else
        {
            _ennemieState._pos = ennemie.transform;
        }
        // on regarde si la cible s'est fait tuée et si ile ont toujours des ennemie
        foreach (GameObject item in _ennemies.ToArray())
        {
            if (item != ennemie)
            {
                float distanceItem = Vector3.Distance(item.transform.position, ennemie.transform.position);
                float distanceCible = Vector3.Distance(_ennemieState._pos.position, ennemie.transform.position);
                if (distanceItem <= distanceCible)
                {
                    _ennemieState._pos = item.transform;
                }
            }
        }
    }
    /// <summary>
    /// A kill counts whether the dead creature was hostile or friendly; one found in neither list
    /// is ignored. Each call unlocks at most one threshold, and _set1 is checked first, so if both
    /// are reached by the same kill the second unlocks on the next counted kill.
    /// </summary>
    private void Supression(GameObject mort)
    {
        if (_ennemies.Contains(mort))
        {
            _ennemies.Remove(mort);
            _item._nbTuer++;
            if (_item._nbTuer >= _item._set1 && !_aActiver1)
            {
                _aActiver1 = true;
                _popUp.SetActive(true);
                _item.ActiverLesArmes();
                _source.PlayOneShot(_unlock);
                return;
            }
            if (_item._nbTuer >= _item._set2 && !_aActiver2)
            {
                _aActiver2 = true;
                _popUp.SetActive(true);
                _source.PlayOneShot(_unlock);
                _item.ActiverLesArmes();
                return;
            }
            
        }
        else if (_amis.Contains(mort))
        {
            _amis.Remove(mort);
            _item._nbTuer++;
            if (_item._nbTuer >= _item._set1 && !_aActiver1)
            {
                _aActiver1 = true;
                _popUp.SetActive(true);
                _source.PlayOneShot(_unlock);
                _item.ActiverLesArmes();
                return;
            }
            if (_item._nbTuer >= _item._set2 && !_aActiver2)
            {
                _aActiver2 = true;
                _popUp.SetActive(true);
                _source.PlayOneShot(_unlock);
                _item.ActiverLesArmes();
                _item.ActiverLesArmes();
                return;
            }
            
        }
    }
    /// <summary>
    /// Retargets a creature to the nearest living friendly one, or to the player if none is closer.
    /// Friends with no EnnemieEtatManager or no health left are skipped, and any such friend other
    /// than the player is removed from _amis.
    /// </summary>
    private void CibleEnnemie(GameObject ennemie)
    {
        EnnemieEtatManager _ennemieState = ennemie.GetComponent<EnnemieEtatManager>();
        _ennemieState._pos = _joueur.transform;
        // on regarde si la cible s'est fait tuée et si ile ont toujours des ennemie
        foreach (GameObject item in _amis.ToArray())
        {
            if (item != ennemie)
            {
                if (item.GetComponent<EnnemieEtatManager>() && item.GetComponent<EnnemieEtatManager>()._vieActuel > 0)
                {
                    float distanceItem = Vector3.Distance(item.transform.position, ennemie.transform.position);
                    float distanceCible = Vector3.Distance(_ennemieState._pos.position, ennemie.transform.position);
                    if (distanceItem <= distanceCible)
                    {
                        _ennemieState._pos = item.transform;
                    }
                }
                else if (item != _joueur)
                {
                    _amis.Remove(item);
                }
            }
        }
    } 
}
