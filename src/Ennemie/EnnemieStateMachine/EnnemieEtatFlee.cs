/*
 * Implements the idle cheering state used in the hub. The enemy stays in place, turns smoothly
 * toward _pos, fades its body and eye emission toward a yellow material, and looks at the target
 * through animator IK. Damage only fires a refusal trigger and never lowers health. When _cheer is
 * set, InitEtat plays one of two cheer triggers and starts a looping sound coroutine, stored in
 * _co so the friendly state can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnnemieEtatFlee : EnnemieEtatBase
{

    public override void InitEtat(EnnemieEtatManager ennemie)
    {
        if(ennemie._cheer)
        {
            // The int overload of Random.Range excludes the max, so the trigger is "1" or "2".
            int randAnim = Random.Range(1,3);
            ennemie._anim.SetTrigger("" + randAnim);

            ennemie._co = ennemie.StartCoroutine(Son(ennemie));
        }
        
    }
    public override void Deplacer(EnnemieEtatManager ennemie)
    {

    }


    public override void UpdateE(EnnemieEtatManager ennemie)
    {
        Vector3 direction = ennemie._pos != null ? ennemie._pos.position - ennemie.transform.position : ennemie.transform.forward;
        direction.y = 0;

        Quaternion rotation = Quaternion.LookRotation(direction);
        Material jaune = (Material)Resources.Load("Couleur/Jaune");

        // The Lerp factor is applied per frame, so the colour moves toward yellow by a small
        // fraction each frame: with the default 0.01 at 60 fps, that is about 0.00017.
        float tempsEcouler = Time.deltaTime * ennemie._vitesseFade;
        foreach (GameObject yeux in ennemie._yeux)
        {
            yeux.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor",
            Color.Lerp(ennemie._vieuxMat.GetColor("_EmissionColor"), jaune.GetColor("_EmissionColor"), tempsEcouler));
        }

                
        ennemie._vieuxMat.SetColor("_EmissionColor", Color.Lerp(ennemie._vieuxMat.GetColor("_EmissionColor"), jaune.GetColor("_EmissionColor"), tempsEcouler));

        ennemie.transform.rotation = Quaternion.Slerp(ennemie.transform.rotation, rotation, Time.deltaTime * 2);
    }
    public override void OnCollisionEnterE(EnnemieEtatManager ennemie, Collision other)
    {
    }
    public override void InfligerDegat(EnnemieEtatManager ennemie, float degat)
    {
        ennemie._anim.SetTrigger("NO");
    }

    

    public override void OnAnimatorIKE(EnnemieEtatManager ennemie, int layerIndex)
    {
        // Default weights are set first, and the branch below zeroes them when there is no target.
        ennemie._anim.SetLookAtWeight(6f,0,0.8f,0.3f,0.7f);

        if(ennemie._pos == null)
        {
            ennemie._anim.SetLookAtWeight(0, 0, 0, 0, 0);
        }
        else if(ennemie._pos.name == "Sphere") //c'est un leurre
        {
            ennemie._anim.SetLookAtPosition(ennemie._pos.position);
        }
        else
        {
            // Targets other than the Sphere decoy are looked at 1.5 units above their pivot,
            // roughly head height.
            float headY = ennemie._pos.position.y + 1.5f; // + 1.5 pour le look at
            Vector3 headPos = new Vector3(ennemie._pos.position.x, headY, ennemie._pos.position.z);
            ennemie._anim.SetLookAtPosition(headPos);
        }
    }

     private IEnumerator Son(EnnemieEtatManager ennemie)
    {
        while(true)
        {
            // Each cycle waits 4 to 25 s before playing anything, so the first sound always comes
            // after the manager's Start has assigned _audio.
            float timer = Random.Range(4f,25f);
            float randRare = Random.Range(0,45);
            int randSon = Random.Range(0, ennemie._clipYer.Count);

            yield return new WaitForSeconds(timer);
            // About 1 cycle in 45 plays the rare clip instead of a random one from _clipYer.
            if(randRare != 10)
            {
                ennemie._audio.PlayOneShot(ennemie._clipYer[randSon]);
            }
            else
            {
                ennemie._audio.PlayOneShot(ennemie._sonYerRare);
            }
            
        }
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
