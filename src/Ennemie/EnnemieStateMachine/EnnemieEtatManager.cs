/*
 * Holds all per-enemy data and forwards Unity callbacks (Update, collisions, IK, destroy, damage,
 * animation reset) to whichever EnnemieEtatBase state is current. Each manager owns its own
 * attack, flee, friendly and dead state objects. States switch through ChangerEtat, which runs the
 * new state's InitEtat at once. ChangerEtat must be called before the first Update, because
 * etatActuel starts unset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnnemieEtatManager : MonoBehaviour
{
    public EnnemieEtatAttaque attaque = new EnnemieEtatAttaque();
    public EnnemieEtatFlee flee = new EnnemieEtatFlee();
    public EnnemieEtatFriendly friend = new EnnemieEtatFriendly();
    EnnemieEtatBase etatActuel {get;set;}
    public NavMeshAgent _agent;
    public bool _estEnnemie;
    public SkinnedMeshRenderer _mesh;
    public Material _vieuxMat;
    public List<GameObject> _yeux;
    public float _vieTot;
    public float _vieActuel;
    public EnnemieEtatMort mort = new EnnemieEtatMort();
    public float _vitesseFade = 0.01f;
    public Coroutine _co;
    public Coroutine _coMort;

    public Animator _anim;
    public Transform _boxTrigger;
    public Transform _pos;

    public MyGameObjectEvent _event;
    public MyGameObjectEvent _die;
    public MyGameObjectEvent _dieFoReal;

    public AudioSource _audio;

    public List<AudioClip> _clipDegat;
    public List<AudioClip> _clipMort;
    public List<AudioClip> _clipYer;

    public AudioClip _sonDegatRare;
    public AudioClip _sonMortRare;
    public AudioClip _sonYerRare;

    
    public bool _peuAttaquer = true;

    public bool _cheer;
    public GestAudio _gest;

    public CoolliderMain _main;

    private void Start() 
    {
        _gest = GestAudio.instance;
        // Registers this enemy's AudioSource with the shared GestAudio; the shown states'
        // OnDestroyE unregisters it.
        _audio = gameObject.GetComponent<AudioSource>();
        _gest.EnnemieSpawn(_audio);

        _vieActuel = _vieTot;
        // The states fade the emission of the skinned mesh's second material, so the mesh needs at
        // least two materials.
        _vieuxMat = _mesh.materials[1];

        _anim.GetComponent<Animator>();

    }

    public void ChangerEtat(EnnemieEtatBase ennemie)
    {
        etatActuel = ennemie;
        etatActuel.InitEtat(this);

    }

    public void InfligerDegat(float degat)
    {
        etatActuel.InfligerDegat(this, degat);
        
    }

    public void Deplacer()
    {
        etatActuel.Deplacer(this);
    }
    public void Update()
    {
        etatActuel.UpdateE(this);
    }

    public void OnCollisionEnter(Collision other)
    {
        etatActuel.OnCollisionEnterE(this,other);
    }

    public EnnemieEtatBase CheckEtat()
    {
        return etatActuel;
    }

    public void OnAnimatorIK(int layerIndex)
    {
        etatActuel.OnAnimatorIKE(this, layerIndex);
    }

    public void OnDestroy()
    {
        etatActuel.OnDestroyE(this);
    }
    /// <summary>
    /// Re-arms attacking through the current state; every shown state sets _peuAttaquer back to
    /// true here.
    /// </summary>
    public void OnResetAnim()
    {
        etatActuel.ResetAttaque(this);
    }
 
    
}
