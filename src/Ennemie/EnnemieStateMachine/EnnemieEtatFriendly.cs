/*
 * Implements the chasing state. The enemy walks through its NavMeshAgent toward _pos, stops and
 * attacks within 2.5 units, and fades its emission toward green. Each frame, UpdateE raises _event
 * whenever the target is not a living hostile enemy, so listeners can react to it. Damage lowers
 * _vieActuel; at zero or below, the Dying coroutine removes the agent and animator, plays a death
 * clip, waits for it to end, and hands the enemy to the dead state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnnemieEtatFriendly : EnnemieEtatBase
{
    public override void InitEtat(EnnemieEtatManager ennemie)
    {
        // An agent is added when none exists, because Deplacer calls SetDestination and ResetPath
        // on it.
        if(ennemie._agent == null)
        {
            ennemie._agent = ennemie.gameObject.AddComponent<NavMeshAgent>();
        }
        
        // Stops the cheer sound loop started by the flee state, if one is running.
        if(ennemie._co != null)
            ennemie.StopCoroutine(ennemie._co);
        ennemie._event.Invoke(ennemie.gameObject);
        
        
    }
    public override void Deplacer(EnnemieEtatManager ennemie)
    {
        Vector3 direction;
            if (ennemie._pos != null)
            direction = ennemie._pos.position - ennemie.transform.position;
            else
            {
                // With no target, _dieFoReal is raised with null and _die with this enemy, and the
                // direction then uses the enemy's own position.
                ennemie._dieFoReal.Invoke(null);
                direction = ennemie.transform.position;
                ennemie._die.Invoke(ennemie.gameObject);
            }


        Vector3 directionPlat = direction;
        directionPlat.y = 0;

        Quaternion rotation = Quaternion.LookRotation(directionPlat);

        // A target equal to this enemy's own transform means it stays put: the agent is sent to
        // its current spot and both the Walk and Stance flags are cleared.
        if(ennemie._pos == ennemie.transform)
        {
            
            ennemie._agent.SetDestination(ennemie._pos.position);

            ennemie._anim.SetBool("Walk",false);

            ennemie._anim.SetBool("Stance",false);
        }
        else
        {
            
            if(direction.magnitude <= 2.5f)
            {
                ennemie._agent.ResetPath();
                ennemie._anim.SetBool("Walk",false);
                ennemie._anim.SetBool("Stance",true);
                int randAnim = Random.Range(1,4);
                // _peuAttaquer allows one attack until OnResetAnim re-arms it. Random.Range(1,40)
                // hitting 10 gives about a 1 in 39 chance of the rare attack; otherwise one of
                // Attaque1 to Attaque3 plays.
                if(Random.Range(1,40) == 10 && ennemie._peuAttaquer)
                {
                    ennemie._peuAttaquer = false;
                    ennemie._anim.SetTrigger("AttaqueRare");
                }
                else if(ennemie._peuAttaquer)
                {
                    ennemie._peuAttaquer = false;
                    ennemie._anim.SetTrigger("Attaque"+randAnim);
                }

                ennemie.transform.rotation = Quaternion.Slerp(ennemie.transform.rotation, rotation, Time.deltaTime * 2);
            }
            else if(ennemie._pos != null)
            {
                ennemie._anim.SetBool("Walk",true);

                ennemie._anim.SetBool("Stance",false);

                ennemie._agent.SetDestination(ennemie._pos.position);

                ennemie.transform.rotation = Quaternion.Slerp(ennemie.transform.rotation, rotation, Time.deltaTime * 2);
            }
        }
        
    }

    public override void OnAnimatorIKE(EnnemieEtatManager ennemie, int layerIndex)
    {
    }

    public override void UpdateE(EnnemieEtatManager ennemie)
    {
        if(ennemie._vieActuel > 0)
        {
            Deplacer(ennemie);
        }
        else
        {
            // While health is zero or below, colliders are disabled and the audio source is
            // unregistered every frame until Dying switches to the dead state.
            ennemie._main.DesactiverCol();
            ennemie._gest.EnnemieDespawn(ennemie._audio);
        }
        

        // _event fires when the target is a friendly or dead enemy, or anything that is not an
        // enemy, including no target at all.
        if(ennemie._pos != null && ennemie._pos.gameObject.GetComponent<EnnemieEtatManager>() != null) //ennemie
        {
            
            EnnemieEtatManager ennemieEtat = ennemie._pos.gameObject.GetComponent<EnnemieEtatManager>();

            if(ennemieEtat.CheckEtat() == ennemieEtat.friend || ennemieEtat._vieActuel <= 0)
            {
                ennemie._event.Invoke(ennemie.gameObject);
            }

        }
        else
        {
            ennemie._event.Invoke(ennemie.gameObject);
        }

   
        
                

        Material vert = (Material)Resources.Load("Couleur/Vert");

        float tempsEcouler = Time.deltaTime * ennemie._vitesseFade;
        foreach (GameObject yeux in ennemie._yeux)
        {
            yeux.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor",
            Color.Lerp(ennemie._vieuxMat.GetColor("_EmissionColor"), vert.GetColor("_EmissionColor"), tempsEcouler));
        }

        ennemie._vieuxMat.SetColor("_EmissionColor", Color.Lerp(ennemie._vieuxMat.GetColor("_EmissionColor"), vert.GetColor("_EmissionColor"), tempsEcouler));
    }
    public override void OnCollisionEnterE(EnnemieEtatManager ennemie, Collision other)
    {
        
    }
    public override void InfligerDegat(EnnemieEtatManager ennemie, float degat)
    {
        ennemie._vieActuel -= degat;

        int randDegat = Random.Range(0,ennemie._clipDegat.Count);
        int randRare = Random.Range(0,25);
        int randMort = Random.Range(0,ennemie._clipMort.Count);

        if(ennemie._vieActuel <= 0)
        {
            ennemie._dieFoReal.Invoke(ennemie.gameObject);
            // _coMort stops a second Dying coroutine from starting when more hits land during the
            // death clip, but _dieFoReal still fires on each of those hits.
            if(ennemie._coMort == null)
            {
                ennemie._coMort =  ennemie.StartCoroutine(Dying(ennemie, ennemie._clipMort[randMort]));
            }
            
        }
        else
        {
            if(randRare != 10)
            {
                ennemie._audio.PlayOneShot(ennemie._clipDegat[randDegat]);
            }
            else
            {
                ennemie._audio.PlayOneShot(ennemie._sonDegatRare);
            }
            
            
        }
    }
    private IEnumerator Dying(EnnemieEtatManager ennemie, AudioClip clip)
    {
        Object.Destroy(ennemie._agent);
        Object.Destroy(ennemie._anim);

        // About 1 death in 25 uses the rare clip, and clip is swapped so the wait below matches
        // the sound actually played.
        if(Random.Range(0,25) != 10)
        {
            ennemie._audio.PlayOneShot(clip);
        }
        else
        {
            ennemie._audio.PlayOneShot(ennemie._sonMortRare);
            clip = ennemie._sonMortRare;
        }
        
        // For example, a 2 s clip keeps the AudioSource for 3 s before it is destroyed and the
        // dead state begins.
        yield return new WaitForSeconds(clip.length + 1);
        Object.Destroy(ennemie._audio);

        ennemie.ChangerEtat(ennemie.mort);
    }

    private void Enfants(Transform parent)
    {
        foreach (Transform children in parent)
        {
            children.gameObject.tag ="Interaction";

            Enfants(children);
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
