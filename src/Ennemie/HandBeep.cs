/*
 * Deals damage when a hand trigger touches anything outside its own body. Awake gathers _corp and
 * its collider-bearing descendants into an exclusion list. OnTriggerEnter then chooses the target
 * by tag and the owning enemy's state: it damages other enemies, damages the player only while
 * attacking, and damages heads at a multiplied rate while in the friend state.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandBeep : MonoBehaviour
{
    List<GameObject>_monPropreCorp;
    public Transform _corp;

    public float _degat = 5f;

    [Range(1.2f, 2)] public float _multiplicateur;

    EnnemieEtatManager _ennemie;
    void Awake()
    {
       _ennemie = GetComponentInParent<EnnemieEtatManager>();
        
       _monPropreCorp = new List<GameObject>();

        _monPropreCorp.Add(_corp.gameObject);
        
        Enfants(_corp);
    }

    void OnTriggerEnter(Collider other)
    {
        if(!_monPropreCorp.Contains(other.gameObject))
        {
            if(other.tag == "Beep")
            {
                EnnemieEtatManager ennemie = other.GetComponentInParent<EnnemieEtatManager>();
                // Enemy-on-enemy damage is skipped only when both this enemy and the target are in
                // their attaque states.
                if(ennemie != null && (_ennemie.CheckEtat() != _ennemie.attaque || ennemie.CheckEtat() != ennemie.attaque))
                {
                    ennemie.InfligerDegat(_degat);
                }
            }
            else if(other.tag == "Player" && _ennemie.CheckEtat() == _ennemie.attaque)
            {
                other.GetComponentInParent<GestionDeLaVie>().InfligerDegat(_degat);
            }
            else if(other.tag == "Tete" && _ennemie.CheckEtat() == _ennemie.friend)
            {
                EnnemieEtatManager ennemie = other.GetComponentInParent<EnnemieEtatManager>();
                if(_ennemie.CheckEtat() != _ennemie.attaque || ennemie.CheckEtat() != ennemie.attaque)
                {
                    // With _degat 5 and _multiplicateur 1.5, a head hit deals 7.5.
                    ennemie.InfligerDegat(_degat*_multiplicateur);
                }
                
            }
        }
    }

     /// <summary>
     /// Recurses depth-first, so capsule or box colliders at any depth under _corp are excluded.
     /// </summary>
     private void Enfants(Transform parent)
    {
        foreach (Transform children in parent)
        {
            if(children.gameObject.GetComponent<CapsuleCollider>())
            {
                _monPropreCorp.Add(children.gameObject);
            }
            else if(children.gameObject.GetComponent<BoxCollider>())
            {
                _monPropreCorp.Add(children.gameObject);
            }

            Enfants(children);
        }
    
    }
}
