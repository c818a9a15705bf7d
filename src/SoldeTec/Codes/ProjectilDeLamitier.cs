/*
 * Switches an enemy it hits to the friend state, then destroys itself. Beep and Tete colliders are
 * handled the same way. Any other collision destroys it too, unless the object is tagged Player.
 */
using UnityEngine;

public class ProjectilDeLamitier : MonoBehaviour
{
    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "Beep")
        {
            EnnemieEtatManager g = other.gameObject.GetComponentInParent<EnnemieEtatManager>();
            if(g != null)
            {
                // Conversion is skipped for fleeing enemies and for health below zero; health of
                // exactly zero still converts.
                if(g.CheckEtat() != g.flee && g._vieActuel >= 0)
                {
                    g.ChangerEtat(g.friend);
                }
            }
            Destroy(this.gameObject);

        }
        else if(other.gameObject.tag == "Tete")
        {
            EnnemieEtatManager g = other.gameObject.GetComponentInParent<EnnemieEtatManager>();
            if(g != null)
            {
                if(g.CheckEtat() != g.flee && g._vieActuel >= 0)
                {
                    g.ChangerEtat(g.friend);
                }
            }
            Destroy(this.gameObject);
        }
        else if(other.gameObject.tag != "Player")
        {
           Destroy(this.gameObject);
        }
        
    }

}
