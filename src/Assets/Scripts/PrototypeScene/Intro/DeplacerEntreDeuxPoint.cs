using System.Collections.Generic;
using UnityEngine;

public class DeplacerEntreDeuxPoint : MonoBehaviour
{
    public List<Transform> _list;
    private int _denominateur;
    public float _vitesse;
    void FixedUpdate()
    {
        if (transform.position != _list[_denominateur].position)
        {
            transform.position = Vector3.MoveTowards(transform.position, _list[_denominateur].position, _vitesse * Time.deltaTime);
        }
        else
        {
            ChangerDenominateur();
        }
    }
    private void ChangerDenominateur()
    {
        _denominateur++;
        if (_list.Count <= _denominateur)
        {
            _denominateur = 0;
        }
    }
}
