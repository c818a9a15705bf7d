/*
 * Hides its object three seconds after each activation, restarting the countdown on every enable.
 */
using System.Collections;
using UnityEngine;

public class PopUp : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(ShutIt());
    }
    private IEnumerator ShutIt()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
