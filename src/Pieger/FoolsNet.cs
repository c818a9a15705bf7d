/*
 * Destroys the parent object of any collider entering this trigger.
 */
using UnityEngine;

public class FoolsNet : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Destroy(other.transform.parent.gameObject);
    }
}
