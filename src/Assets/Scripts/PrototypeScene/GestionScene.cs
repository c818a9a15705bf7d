/*
 * Loads scenes by name, either at once or after a fixed 7-second delay, and quits the application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GestionScene : MonoBehaviour
{
    public void ChangerScene(string scene)
    {
       SceneManager.LoadScene(scene);
    }
    public void ChangerSceneFin(string scene)
    {
        // The delay runs as a coroutine on this object, so destroying the object within 7 seconds
        // cancels the load.
        StartCoroutine(Delai(scene));
    }
    private IEnumerator Delai(string scene)
    {
        yield return new WaitForSeconds(7);
        SceneManager.LoadScene(scene);
    }

    public void Quitter()
    {
        Application.Quit();
    }
}
