/*
 * Switches every box collider in a list between trigger and solid together, or removes them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoolliderMain : MonoBehaviour
{
    public List<BoxCollider> _box;
    
    void Start()
    {
        
    }

    void ActiverCol()
    {
        foreach (BoxCollider b in _box)
        {
            // Triggers still report contacts but let bodies pass through.
            b.isTrigger = true;
        }
    }
    
    public void DesactiverCol()
    {
        foreach (BoxCollider b in _box)
        {
            b.isTrigger = false;
        }
    }
    
    public void DestroyCol()
    {
        foreach (BoxCollider b in _box)
        {
            // Removes only the collider components, not their GameObjects.
            Destroy(b);
        }
    }


}
