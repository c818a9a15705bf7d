/*
 * When the player enters, it marks level 1 or 2 complete if flagged, saves, and loads _scene after
 * 0.2 seconds. With _estSupp set, it deletes the save and loads Hub at once.
 */
using UnityEngine;

public class ColliderSalle : MonoBehaviour
{
    public GestionScene _gestion;
    public string _scene;

    public bool _estSupp;

    public bool _estFinNiv;
    public bool _estFinNiv2;

    public ItemRecuperer _item;

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            if(!_estSupp)
            {
                if(_estFinNiv)
                {
                    _item._niv1 = true;
                }
                else if(_estFinNiv2)
                {
                    _item._niv2 = true;
                }
                _item.SavePlayer();
                // Invoke finds the method by its string name, so renaming ChangerScene breaks this
                // call.
                Invoke("ChangerScene", 0.2f);
            }
            else
            {
                _item.DeletePlayer();
                _gestion.ChangerScene("Hub");
            }
        }
    }   
    void ChangerScene()
    {
        _gestion.ChangerScene(_scene);
    }


}
