/*
 * Damages an enemy when this body hits an object tagged Beep, scaling the damage by this body's
 * speed.
 */
using UnityEngine;

public class CollisionEnnemie : MonoBehaviour
{
    private Rigidbody _rb;
    
    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Beep")
        { 
            EnnemieEtatManager e = other.gameObject.GetComponentInParent<EnnemieEtatManager>();
            if (e != null && e.CheckEtat() != e.mort)
            {
                // Damage is this body's own speed at contact; velocity (3,0,4) deals 5.
                e.InfligerDegat(_rb.velocity.magnitude);
            }
        }
    }
}
