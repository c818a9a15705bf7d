// The host's physics for this example only: moves a thrown Rigidbody by its velocity each fixed frame and
// sends OnCollisionEnter to it with the first collider in its path, as the engine would deliver the contact.
using UnityEngine;

public class Contact : MonoBehaviour
{
    void FixedUpdate()
    {
        Vector3 v = GetComponent<Rigidbody>().velocity;
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position, v), out hit, v.magnitude * Time.deltaTime) && hit.transform.root != transform)
        {
            gameObject.SendMessage("OnCollisionEnter", new Collision(hit.collider));
        }
        transform.position += v * Time.deltaTime;
    }
}
