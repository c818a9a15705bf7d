/*
 * Plays _clipAJouer through the parent's AudioSource the first time a Player-tagged collider
 * enters the trigger. That source is registered with the GestAudio singleton in Start and
 * unregistered on destroy.
 */
using UnityEngine;

public class CollisionAudio : MonoBehaviour
{
    private GestAudio _audio;
    public AudioClip _clipAJouer;

    private AudioSource _son;

    /// <summary>
    /// Latches on the first player contact, so the clip never repeats.
    /// </summary>
    private bool _aJouer;
    void Start()
    {
        _audio = GestAudio.instance;
        _son = GetComponentInParent<AudioSource>();

        _audio.EnnemieSpawn(_son);
    }

    void OnTriggerEnter(Collider other)
    {
        if(!_aJouer && other.tag =="Player")
        {
            _aJouer = true;
            _son.PlayOneShot(_clipAJouer);

        }
    }

    void OnDestroy()
    {
        if(_audio != null)
        {
            _audio.EnnemieDespawn(_son);
        }
        
    }
    

}
