/*
 * Defines the callbacks that every enemy state implements; each one receives the owning
 * EnnemieEtatManager, which holds the per-enemy data, so one state object can serve any enemy.
 */
using UnityEngine;

public abstract class EnnemieEtatBase
{
    public abstract void InitEtat(EnnemieEtatManager ennemie);
    public abstract void InfligerDegat(EnnemieEtatManager ennemie, float degat);
    public abstract void Deplacer(EnnemieEtatManager ennemie);
    public abstract void UpdateE(EnnemieEtatManager ennemie);
    public abstract void OnCollisionEnterE(EnnemieEtatManager ennemie, Collision other);
    public abstract void OnAnimatorIKE(EnnemieEtatManager ennemie, int layerIndex);
    public abstract void OnDestroyE(EnnemieEtatManager ennemie);
    public abstract void ResetAttaque(EnnemieEtatManager ennemie);
}
