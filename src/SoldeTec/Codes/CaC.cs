/*
 * Applies melee damage when its BoxCollider, used as a trigger, overlaps a collider tagged Beep or
 * Tete on an enemy. Only enemies whose state manager is not in its dead state take damage. After
 * either tag is hit, the trigger is switched off, so one swing deals damage once.
 */
using UnityEngine;

public class CaC : MonoBehaviour
{
    public float _degat;
    /// <summary>
    /// This multiplier applies to Tete hits only; for example, _degat 10 gives 10 × 1.4 = 14.
    /// </summary>
    [Range(1.2f,2f)]
    public float _multiplicateur2 = 1.4f;
    private BoxCollider _box;
    void Start()
    {
        _box = GetComponent<BoxCollider>();
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Beep")
        {
            EnnemieEtatManager g = other.gameObject.GetComponentInParent<EnnemieEtatManager>();
            if(g != null)
            {
                if(g.CheckEtat() != g.mort)
                {
                    g.InfligerDegat(_degat);
                }
            }
            // The trigger is cleared even when no EnnemieEtatManager is found in the parents.
            _box.isTrigger = false; 
        }
        else if(other.gameObject.tag == "Tete")
        {
            EnnemieEtatManager g = other.gameObject.GetComponentInParent<EnnemieEtatManager>();
            _box.isTrigger = false; 
            if(g != null)
            {
                if(g.CheckEtat() != g.mort)
                {
                    g.InfligerDegat(_degat * _multiplicateur2);
                }
            }
        }
    }
}
