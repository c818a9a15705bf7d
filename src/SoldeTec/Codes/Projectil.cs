/*
 * On collision, deals damage equal to its Rigidbody speed, doubled for Tete colliders, and skips
 * enemies in their dead state. When _estFusil is set, it destroys itself on hitting anything not
 * tagged Player or Sol; otherwise it stays in the scene.
 */
using UnityEngine;

public class Projectil : MonoBehaviour
{
    public bool _estFusil = false;
    private Rigidbody _rb;
    void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "Beep")
        {
            EnnemieEtatManager g = other.gameObject.GetComponentInParent<EnnemieEtatManager>();
            if(g != null)
            {
                if(g.CheckEtat() != g.mort)
                {
                    // For example, a speed of 25 deals 25 to a Beep collider and 50 to a Tete one.
                    g.InfligerDegat(_rb.velocity.magnitude);
                }
            }

            if(_estFusil)
            {
                Destroy(this.gameObject);
            } 

        }
        else if(other.gameObject.tag == "Tete")
        {
            EnnemieEtatManager g = other.gameObject.GetComponentInParent<EnnemieEtatManager>();
            if(g != null && g.CheckEtat() != g.mort)
            {
                g.InfligerDegat(_rb.velocity.magnitude*2);
            }
            if(_estFusil)
            {
                Destroy(this.gameObject);
            }
        }
        else if(other.gameObject.tag != "Player" && other.gameObject.tag != "Sol")
        {
            if(_estFusil)
            {
                Destroy(this.gameObject);
            }
        }
        
    }

}
