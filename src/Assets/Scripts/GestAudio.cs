/*
 * Keeps one persistent audio manager. It owns a looping AudioSource for each music track, one
 * source for sound effects, and a list of sources owned by other objects whose volume it holds at
 * the global level. Every track starts playing at volume 0, and turning a track on or off only
 * fades its volume, so all tracks stay in sync. Each track has at most one fade coroutine, stored
 * on the track, so a new fade or a volume change can stop the old one first.
 */
using System.Collections;
using UnityEngine;

public class GestAudio : MonoBehaviour
{
    [SerializeField] private InfosPiste[] _tInfosPistes;
    [SerializeField] private System.Collections.Generic.List<AudioSource> _tBeepLists;
    [Range(0f, 1f)] [SerializeField] private float _volumeGlobal = 1;
    private float _dureeFondu = 1.5f;
    private AudioSource _sourceEffetSonores;
    public InfosPiste[] tInfoPistes
    {
        get { return _tInfosPistes; }
    }
    public System.Collections.Generic.List<AudioSource> tBeepLists
    {
        get { return _tBeepLists; }
    }
    public float volumeGlobal
    {
        get { return _volumeGlobal; }
    }
    /// <summary>
    /// Set by the first instance that wakes; other scripts reach the manager through instance.
    /// </summary>
    private static GestAudio _instance;
    public static GestAudio instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
       
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // A later copy destroys itself and returns before it creates any source, so only the
            // first instance's tracks exist.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        
        
        _sourceEffetSonores = gameObject.AddComponent<AudioSource>();
        CreerLesSourcesMusicale();
    }
    private void CreerLesSourcesMusicale()
    {
        foreach (InfosPiste piste in _tInfosPistes)
        {
            piste.Initialiser();

            piste.source = gameObject.AddComponent<AudioSource>();
            piste.source.clip = piste.clip;
            piste.source.loop = true;
            piste.source.volume = 0;
            piste.source.Play();

            if (piste.refCoroutine != null)
            {
                StopCoroutine(piste.refCoroutine);
            }
            // Inactive tracks also get a fade; their target and volume are both 0, so the loop
            // ends at once.
            piste.refCoroutine = StartCoroutine(CoroutineFaireFondu(piste));
        }
    }

    private IEnumerator CoroutineFaireFondu(InfosPiste piste)
    {
        // The target is the global volume for an active track and 0 otherwise. A fade-in adds
        // volumeCible/_dureeFondu per second, so at volume 1 over 1.5 s it climbs about 0.67 per
        // second. A fade-out removes the starting volume over the same time and stops once the
        // volume reaches 0.
        float volumeCible = piste.estActif ? _volumeGlobal : 0;
        float volumeInitial = piste.source.volume;

        if (volumeCible == 0)
        {
            while (piste.source.volume > volumeCible)
            {
                piste.source.volume -= volumeInitial * Time.deltaTime / _dureeFondu;
                yield return null;
            }
            yield break;
        }
            
        while (piste.source.volume < volumeCible)
        {
            piste.source.volume += volumeCible * Time.deltaTime / _dureeFondu;
            yield return null;
        }
    }

    public void ChangerVolumeGlobal(float volume)
    {
        _volumeGlobal = volume;
        _sourceEffetSonores.volume = _volumeGlobal;
        // Running fades are stopped and volumes are set at once, so a fade already under way can't
        // keep moving a track away from the new level.
        foreach (InfosPiste piste in _tInfosPistes)
        {
            if (piste.refCoroutine != null)
            {
                StopCoroutine(piste.refCoroutine);
            }
            if (piste.estActif)
            {
                piste.source.volume = _volumeGlobal;
            }
            else
            {
                piste.source.volume = 0;
            }        
        }
        // Loops over a copy so that destroyed sources, which compare equal to null in Unity, can
        // be removed from the list during the loop.
        foreach (AudioSource item in _tBeepLists.ToArray())
        {
            if (item != null)
            {
                item.volume = _volumeGlobal;
            }
            else
            {
                _tBeepLists.Remove(item);
            }
        }
    }
    /// <summary>
    /// Registers a source so later global volume changes reach it, and gives it the current volume
    /// right away.
    /// </summary>
    public void EnnemieSpawn(AudioSource source)
    {
        _tBeepLists.Add(source);
        source.volume = _volumeGlobal;
    }
    public void EnnemieDespawn(AudioSource source)
    {
        _tBeepLists.Remove(source);
    }
    /// <summary>
    /// Every track of the given type is updated, and any fade under way is replaced by a fade
    /// toward the new target from the current volume.
    /// </summary>
    public void ChangerEtatLecturePiste(TypePiste type, bool estActif)
    {
        foreach (InfosPiste piste in _tInfosPistes)
        {
            if (type == piste.type)
            {
                piste.estActif = estActif;
                if (piste.refCoroutine != null)
                {
                    StopCoroutine(piste.refCoroutine);
                }
                piste.refCoroutine = StartCoroutine(CoroutineFaireFondu(piste));
            }
        }
    }

    public void JouerEffetSonore(AudioClip clip)
    {
        // Each effect sets a random pitch between 0.6 and 1.4 on the shared effects source before
        // playing.
        _sourceEffetSonores.pitch = Random.Range(0.6f, 1.4f);
        _sourceEffetSonores.PlayOneShot(clip);
    }
}
