/*
 * Asset describing one music track: its type, clip and default active state, plus runtime slots
 * for the AudioSource and coroutine that playback code assigns and reads. Initialiser copies the
 * serialized default into the live active flag.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Piste musicale", fileName = "Piste")]
public class InfosPiste : ScriptableObject
{
    [SerializeField] private TypePiste _type;
    [SerializeField] private AudioClip _clip;
    [SerializeField] private bool _estActifParDefault;
    [SerializeField] private bool _estActif;
    /// <summary>
    /// Not serialized, so it holds a value only after code assigns it at runtime.
    /// </summary>
    private AudioSource _source;
    private Coroutine _refCoroutine;


    public TypePiste type
    {
        get { return _type; }
    }
    public AudioClip clip
    {
        get { return _clip; }
    }
    public bool estActif
    {
        get { return _estActif; }
        set { _estActif = value; }
    }
    public AudioSource source
    {
        get { return _source; }
        set { _source = value; }
    }

    public Coroutine refCoroutine
    {
        get { return _refCoroutine; }
        set { _refCoroutine = value; }
    }
    /// <summary>
    /// Overwrites any value set through estActif with the serialized default.
    /// </summary>
    public void Initialiser()
    {
        _estActif = _estActifParDefault;
    }
}
