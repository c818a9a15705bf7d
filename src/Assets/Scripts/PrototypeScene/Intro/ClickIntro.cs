/*
 * On each left click, casts a ray from the main camera through the cursor against the PlaneIntro
 * layer, up to 1000 units, and gives the object it hits a forward impulse of 10.
 */
using UnityEngine;

public class ClickIntro : MonoBehaviour
{
    private Vector3 _posSouris;
    private int _layer;
    void Start()
    {
        _layer = LayerMask.GetMask("PlaneIntro");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _posSouris = Input.mousePosition;
            RaycastHit _cube;
            if(Physics.Raycast(Camera.main.ScreenPointToRay(_posSouris),out _cube,1000, _layer))
            {
                Debug.Log(_cube.transform.gameObject);
                
                // The impulse needs a Rigidbody on the object that was hit.
                var _cubeRigid = _cube.transform.GetComponent<Rigidbody>();
                _cubeRigid.AddForce(Vector3.forward*10, ForceMode.Impulse);
            }
        }
    }
}
