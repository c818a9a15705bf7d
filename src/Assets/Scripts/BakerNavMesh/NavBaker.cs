/*
 * Rebuilds this object's NavMeshSurface navigation mesh whenever StartMesh is called.
 */
using Unity.AI.Navigation;
using UnityEngine;

public class NavBaker : MonoBehaviour
{
    public void StartMesh()
    {
        GetComponent<NavMeshSurface>().BuildNavMesh();
    }
}
