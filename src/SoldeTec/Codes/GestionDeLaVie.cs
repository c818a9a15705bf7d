/*
 * Tracks player health and, each frame, copies it and three ability gauges onto UI sliders. It
 * loads the "Hub" scene once health reaches zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
public class GestionDeLaVie : MonoBehaviour
{
    public float _MaxDeVie;
    private float _vieActuel;
    private ItemRecuperer _item;
    public Slider _vie;
    public Slider _barreFeu;
    public Slider _barreTelek;
    public Slider _barreFriend;

    public GameObject _feu;
    public GameObject _telek;
    public GameObject _friend;
    public GameObject _telekRf;
    public GameObject _friendRef;

    void Start()
    {
        _vieActuel = _MaxDeVie;
        _item = GetComponent<ItemRecuperer>();
    }

    void Update()
    {
        // These indicators follow the same kill thresholds that unlock the extra weapon slots.
        _telekRf.SetActive(_item._nbTuer >= _item._set1);
        _friendRef.SetActive(_item._nbTuer >= _item._set2);

        // Each gauge value is read from the x scale of its object, not from a stored number.
        _barreFeu.value = _feu.transform.localScale.x;
        _barreTelek.value = _telek.transform.localScale.x;
        _barreFriend.value = _friend.transform.localScale.x;
        // The slider gets the health fraction; for example, 30 of 100 gives 0.3.
        _vie.value = _vieActuel/_MaxDeVie;

        if(_vieActuel <= 0)
        {
            SceneManager.LoadScene("Hub");
        }
    }

    public void InfligerDegat(float degat)
    {
        // Health is not clamped, so a negative value simply triggers the scene load on the next
        // Update.
        _vieActuel -= degat;
    }
}
