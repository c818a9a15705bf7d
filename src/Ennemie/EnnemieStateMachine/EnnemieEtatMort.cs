/*
 * Implements the dead state. InitEtat removes the agent and animator and tags every descendant of
 * _boxTrigger as "Interaction". UpdateE then moves body and eye emission toward a white material
 * each frame. Once the colour matches exactly, colliders are disabled and both the CoolliderMain
 * and this manager component are destroyed, which ends the state updates.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnnemieEtatMort : EnnemieEtatBase
{
    public override void InitEtat(EnnemieEtatManager ennemie)
    {
        
        if(ennemie._agent != null)
            Object.Destroy(ennemie._agent);

        if(ennemie._anim != null)
            Object.Destroy(ennemie._anim);


        Enfants(ennemie._boxTrigger);
        foreach(Transform child in ennemie._boxTrigger)
        {
            child.gameObject.tag ="Interaction";
        
        }
        int randMort = Random.Range(0,ennemie._clipMort.Count);
    }

    /// <summary>
    /// Recurses so that children at any depth get the tag, not only direct children.
    /// </summary>
    private void Enfants(Transform parent)
    {
        foreach (Transform children in parent)
        {
            children.gameObject.tag ="Interaction";

            Enfants(children);
        }
    }
    public override void Deplacer(EnnemieEtatManager ennemie)
    {
    }

    public override void UpdateE(EnnemieEtatManager ennemie)
    {
                

        Material blanc = (Material)Resources.Load("Couleur/Wh8t");
        // MoveTowards steps by a fixed amount, so the colour reaches the target exactly and this
        // equality check eventually passes.
        if(ennemie._vieuxMat.GetColor("_EmissionColor") != blanc.GetColor("_EmissionColor"))
        {
            float tempsEcouler = Time.deltaTime * ennemie._vitesseFade;
            foreach (GameObject yeux in ennemie._yeux)
            {
                yeux.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor",
                Vector4.MoveTowards(ennemie._vieuxMat.GetColor("_EmissionColor"), blanc.GetColor("_EmissionColor"), tempsEcouler));
            }

            ennemie._vieuxMat.SetColor("_EmissionColor", Vector4.MoveTowards(ennemie._vieuxMat.GetColor("_EmissionColor"), blanc.GetColor("_EmissionColor"), tempsEcouler));
        }
        else
        {
            ennemie._main.DesactiverCol();
            Object.Destroy(ennemie._main);
            // Destroying the manager stops its Update, so this branch runs only once.
            Object.Destroy(ennemie);
        
        }
    }
    public override void OnCollisionEnterE(EnnemieEtatManager ennemie, Collision other)
    {
        
    }
    public override void InfligerDegat(EnnemieEtatManager ennemie, float degat)
    {
        // The animator was destroyed in InitEtat, so hits after that skip the trigger.
        if(ennemie._anim != null)
        {
            ennemie._anim.SetTrigger("NO");
        }
        
    }

    public override void OnAnimatorIKE(EnnemieEtatManager ennemie, int layerIndex)
    {

    }

    public override void OnDestroyE(EnnemieEtatManager ennemie)
    {
        if(ennemie._gest != null)
        {
            ennemie._gest.EnnemieDespawn( ennemie._audio);
        }    
    }

    public override void ResetAttaque(EnnemieEtatManager ennemie)
    {
        ennemie._peuAttaquer = true;
    }
}
