/*
 * Trigger zone on the player tag: before unlocking, the first entry advances the parent room's
 * round once; once unlocked, each entry saves the player through the room's item and activates the
 * room.
 */
using UnityEngine;

public class NaratifCollider : MonoBehaviour
{
    private GestionSalle _salle;
    private bool _aEteActif;
    public bool _estUnlock;
    void Start()
    {
        // Needs a GestionSalle on this object or an ancestor.
        _salle = GetComponentInParent<GestionSalle>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag== "Player")
        {
            if (!_aEteActif && !_estUnlock)
            {
                _aEteActif = true;
                _salle.NextManche();
                return;
            }
            else if(_estUnlock)
            {
                _salle.item.SavePlayer();
                _salle.Active();
            }
           
        }

    }
}
