/*
 * Every 0.3 seconds, spawns a creature at a random point in the box spanned by the first two
 * entries of _list. It removes the creature's NavMeshAgent and puts the creature straight into its
 * death state, pointed at this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SpawnIntro : MonoBehaviour
{
    public List<Transform> _list;
    private int _indexPoint;
    public float _vitesse;
    public GameObject _beep;
    Vector3 _posSpawn;
    public Transform _pos;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Spawn());
    }

    void FixedUpdate()
    {

        // A new random point is picked at every physics step, and Random.Range accepts its bounds
        // in either order, so the two corner points can be in any order.
        float posX = Random.Range(_list[0].position.x, _list[1].position.x);
        float posY = Random.Range(_list[0].position.y, _list[1].position.y);
        float posZ = Random.Range(_list[0].position.z, _list[1].position.z);
        _posSpawn = new Vector3(posX, posY, posZ);
    }

    private void PointSuivant()
    {
        _indexPoint++;
        if (_list.Count <= _indexPoint)
        {
            _indexPoint = 0;
        }
    }

    private IEnumerator Spawn()
    {
        while (true)
        {
            GameObject _proie =Instantiate(_beep, _posSpawn, Quaternion.identity);
            // LookRotation treats the world position of _pos as a direction from the world origin.
            Quaternion _rotating = Quaternion.LookRotation(_pos.position);
            _proie.transform.rotation = _rotating;
            Destroy(_proie.GetComponent<NavMeshAgent>());
            EnnemieEtatManager _proieManager = _proie.GetComponent<EnnemieEtatManager>();
            _proieManager._pos = transform;
            _proieManager.ChangerEtat(_proieManager.mort);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
