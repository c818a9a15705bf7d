/*
 * Persistent singleton: the first instance survives scene loads and spawns the audio prefab,
 * exposing its GestAudio, while later copies destroy themselves.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
    private static Options _instance;
    public GameObject _audio;
    private GestAudio _gestAudio;
    public static Options instance
    {
        get { return _instance; }
    }

    public GestAudio gestAudio
    {
        get { return _gestAudio; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // The return stops a duplicate from spawning a second audio object.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        if (_gestAudio != null)
        {
            return;
        }
        // The spawned audio object is not parented to this persistent object.
        GameObject sonInstancier = Instantiate(_audio, transform.position, Quaternion.identity);
        _gestAudio = sonInstancier.GetComponent<GestAudio>();
    }
}
