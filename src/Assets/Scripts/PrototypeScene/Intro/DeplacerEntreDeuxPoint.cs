/*
 * Moves the object through the points in _list in order at _vitesse units per second, going back
 * to the first point after the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeplacerEntreDeuxPoint : MonoBehaviour
{
    public List<Transform> _list;
    private int _indexPoint;
    public float _vitesse;
    void FixedUpdate()
    {
        // MoveTowards never overshoots, so the object lands exactly on the point and the next step
        // moves to the next index.
        if (transform.position != _list[_indexPoint].position)
        {
            transform.position = Vector3.MoveTowards(transform.position, _list[_indexPoint].position, _vitesse * Time.deltaTime);
        }
        else
        {
            PointSuivant();
        }
    }
    private void PointSuivant()
    {
        _indexPoint++;
        if (_list.Count <= _indexPoint)
        {
            _indexPoint = 0;
        }
    }
}
