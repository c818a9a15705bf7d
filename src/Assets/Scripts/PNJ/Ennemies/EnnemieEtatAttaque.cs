/*
 * Runs an enemy's attack state, with EnnemieEtatManager holding all the shared data. InitEtat
 * starts a polling coroutine and makes sure a NavMeshAgent exists. Each frame UpdateE calls
 * Deplacer while health is above zero; Deplacer chases _pos or attacks within 2 units, and UpdateE
 * also fades the eyes toward red. InfligerDegat lowers health and either plays a hurt sound or
 * starts Dying once, which ends by switching the manager to mort. ResetAttaque re-arms the next
 * attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnnemieEtatAttaque : EnnemieEtatBase
{
    public override void InitEtat(EnnemieEtatManager ennemie)
    {
        // The coroutine runs on the manager, because this state object is not a MonoBehaviour; the
        // handle is kept in _co.
        ennemie._co = ennemie.StartCoroutine(CheckSurrounding(ennemie));
        if (ennemie._agent == null)
        {
            // Deplacer calls ResetPath and SetDestination on _agent, and Dying destroys the agent,
            // so it is re-created here when missing.
            ennemie._agent = ennemie.gameObject.AddComponent<NavMeshAgent>();
        }
    }

    public override void Deplacer(EnnemieEtatManager ennemie)
    {
        Vector3 dir;
        if (ennemie._pos != null)
        {
            dir = ennemie._pos.position - ennemie.transform.position;
        }
        else
        {
            ennemie._dieFoReal.Invoke(null);
            dir = ennemie.transform.position;
            ennemie._die.Invoke(ennemie.gameObject);
        }
        
        Vector3 directionPlat = dir;
        // Zeroing y keeps LookRotation a yaw-only turn, so the enemy does not tilt toward a higher
        // or lower target.
        directionPlat.y = 0;
        Quaternion qlook = Quaternion.LookRotation(directionPlat);
        // Within 2 units the enemy stops and fights; beyond that it walks toward the target.
        if (dir.magnitude <= 2)
        {
            ennemie._agent.ResetPath();
            ennemie._anim.SetBool("Walk", false);
            ennemie._anim.SetBool("Stance", true);

            // The int overload excludes the upper bound, so des is 1 to 3 and selects the trigger
            // Attaque1, Attaque2 or Attaque3.
            int des = Random.Range(1, 4);
            // Random.Range(1, 40) yields 1 to 39, so the rare attack has a 1 in 39 chance.
            // Clearing _peuAttaquer blocks further triggers until ResetAttaque sets it again.
            if (Random.Range(1, 40) == 10 && ennemie._peuAttaquer)
            {
                ennemie._peuAttaquer = false;
                ennemie._anim.SetTrigger("AttaqueRare");
            }
            else if (ennemie._peuAttaquer)
            {
                ennemie._peuAttaquer = false;
                ennemie._anim.SetTrigger("Attaque" + des);
            } 
            // A factor of deltaTime times 2 turns only part of the way each frame, giving a
            // gradual turn toward the target.
            ennemie.transform.rotation = Quaternion.Slerp(ennemie.transform.rotation, qlook, Time.deltaTime * 2);
        }
        else if(ennemie._pos != null)
        {
            ennemie._anim.SetBool("Walk", true);
            ennemie._anim.SetBool("Stance", false);
            ennemie._agent.SetDestination(ennemie._pos.position);
            ennemie.transform.rotation = Quaternion.Slerp(ennemie.transform.rotation, qlook, Time.deltaTime * 2);
        }

        if (ennemie._pos != null && ennemie._pos.gameObject.GetComponent<EnnemieEtatManager>() != null)
        {
            EnnemieEtatManager ennemieEtat = ennemie._pos.gameObject.GetComponent<EnnemieEtatManager>();
            // When the target carries its own manager, is in its friend state and has no health
            // left, this enemy invokes _die on itself.
            if (ennemieEtat.CheckEtat() == ennemieEtat.friend && ennemieEtat._vieActuel <= 0)
            {
                ennemie._die.Invoke(ennemie.gameObject);
            }
        }
    }
    
    public override void UpdateE(EnnemieEtatManager ennemie)
    {
        if (ennemie._vieActuel > 0)
        {
            Deplacer(ennemie);
        }
        else
        {
            ennemie._main.DesactiverCol();
            ennemie._gest.EnnemieDespawn(ennemie._audio);
        }
        
        Material mat = (Material) Resources.Load("Couleur/Rouge");
        // _vieuxMat is overwritten with the blended colour each frame, so the next frame blends
        // from there and the emission moves steadily toward the red material's colour.
        float interpolationRatio = Time.deltaTime * ennemie._vitesseFade;
        foreach (var element in ennemie._yeux)
        {
            element.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor",
                Color.Lerp(ennemie._vieuxMat.GetColor("_EmissionColor"),mat.GetColor("_EmissionColor") , interpolationRatio));
        }
        ennemie._vieuxMat.SetColor("_EmissionColor",
            Color.Lerp(ennemie._vieuxMat.GetColor("_EmissionColor"),mat.GetColor("_EmissionColor") , interpolationRatio));
    }

    public override void OnCollisionEnterE(EnnemieEtatManager ennemie, Collision other)
    {
        Debug.Log("Collision");
    }

    public override void InfligerDegat(EnnemieEtatManager ennemie, float degat)
    {
        ennemie._vieActuel -= degat;
        int r = Random.Range(0, ennemie._clipDegat.Count);
        // rand is 0 to 24, so the rare hurt sound plays when rand is 10, a 1 in 25 chance.
        int rand = Random.Range(0, 25);
        int randM = Random.Range(0, ennemie._clipMort.Count);
        if (ennemie._vieActuel <= 0)
        {
            ennemie._dieFoReal.Invoke(ennemie.gameObject);
            // Checking _coMort starts Dying only once, even if more hits land while health is
            // already at or below zero.
            if (ennemie._coMort == null)
            {
                ennemie._coMort = ennemie.StartCoroutine(Dying(ennemie, ennemie._clipMort[randM]));
            }
        }
        else
        {
            if (rand != 10)
            {
                ennemie._audio.PlayOneShot(ennemie._clipDegat[r]);
                
            }
            else
            {
                ennemie._audio.PlayOneShot(ennemie._sonDegatRare);
            }
        }
        
    }

    IEnumerator Dying(EnnemieEtatManager ennemie, AudioClip clip)
    {
        Object.Destroy(ennemie._agent);
        Object.Destroy(ennemie._anim);
        if (Random.Range(0, 25) != 10)
        {
            ennemie._audio.PlayOneShot(clip);
        }
        else
        {
            ennemie._audio.PlayOneShot(ennemie._sonMortRare);
            // Reassigning clip makes the wait below match the length of the sound that actually
            // played.
            clip = ennemie._sonMortRare;
        }
        // The wait is the clip length plus one second, so a 3-second clip delays the switch to
        // mort by 4 seconds.
        yield return new WaitForSeconds(clip.length + 1);
        Object.Destroy(ennemie._audio);
        ennemie.ChangerEtat(ennemie.mort);
    }

    void Enfants(Transform parent)
    {
        // Recurses depth-first and tags every descendant of parent, not just its direct children.
        foreach (Transform child in parent)
        {
            child.gameObject.tag = "Interaction";
            Enfants(child);
        }
    }

    IEnumerator CheckSurrounding(EnnemieEtatManager ennemie)
    {
        // Loops only while the attack state is active, invoking _die every two seconds, and stops
        // once the manager changes state.
        while (ennemie.CheckEtat() == ennemie.attaque)
        {
            yield return new WaitForSeconds(2f);
            ennemie._die.Invoke(ennemie.gameObject);
        }
    }
    
    public override void OnAnimatorIKE(EnnemieEtatManager ennemie, int layerIndex)
    {
    }

    public override void OnDestroyE(EnnemieEtatManager ennemie)
    {
        if (ennemie._gest != null)
        {
            ennemie._gest.EnnemieDespawn(ennemie._audio);
        }
    }
    
    public override void ResetAttaque(EnnemieEtatManager ennemie)
    {
        ennemie._peuAttaquer = true;
    }
}
