/*
 * Turns a selectable element's label white while selected and black when deselected, reacting to
 * EventSystem callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
public class UI : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public AudioSource _son;
    public AudioClip _sonClick;
    public AudioClip _sonChangement;

    public TextMeshProUGUI _text;
    /// <summary>
    /// Invoked by the EventSystem, including through keyboard or gamepad navigation.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        _text.color = Color.white;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        _text.color = Color.black;
    }

   
}
