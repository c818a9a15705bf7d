// The shared fixture: each test starts from an empty scene, with no save, and ends with no exception logged;
// the Beep prefab, player and arena come from the example's scene builder (Construction).
using System.Collections.Generic;
using System.IO;
using UnityEditor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Monde : System.IDisposable
{
    private readonly StringWriter _erreurs = new StringWriter();

    /// <summary>
    /// Runs before every test, and tests run one at a time because they share static state and the
    /// save folder.
    /// </summary>
    protected Monde()
    {
        // Anything written to the error stream during the test lands here and fails the test in
        // Dispose.
        System.Console.SetError(_erreurs);
        EditorApplication.NewScene();
        Random.InitState(7);
        // Clones is static, so without this a test would see the previous test's Beeps at index 0.
        Suivi.Clones.Clear();
        // Removes every file in the save folder, so LoadPlayer finds no save unless the test
        // writes one.
        foreach (string f in Directory.GetFiles(Application.persistentDataPath))
        {
            File.Delete(f);
        }
    }

    public void Dispose()
    {
        Assert.Equal("", _erreurs.ToString());
    }

    protected static void Pas(int images = 1)
    {
        for (int i = 0; i < images; i++)
        {
            EditorApplication.Step();
        }
    }

    protected static void Secondes(float s)
    {
        // One step is 0.02 s. The 0.001 stops float error from adding a step, so 0.2 s gives 10
        // steps, not 11, and 1.9 s gives 95.
        Pas((int)System.MathF.Ceiling(s / 0.02f - 0.001f));
    }

    protected static void Appuyer(string chemin)
    {
        UnityEngine.InputSystem.InputSystem.Press(chemin);
        UnityEngine.InputSystem.InputSystem.Release(chemin);
    }

    // A Beep from the prefab, in the given state, aimed at the given target.
    protected static EnnemieEtatManager Beep(GameObject prefab, Vector3 position, Transform cible, System.Func<EnnemieEtatManager, EnnemieEtatBase> etat)
    {
        EnnemieEtatManager e = Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<EnnemieEtatManager>();
        // The target is set before the state change so the new state already sees it.
        e._pos = cible;
        e.ChangerEtat(etat(e));
        return e;
    }

    protected static Collider Partie(EnnemieEtatManager e, string nom)
    {
        foreach (Transform t in e._boxTrigger)
        {
            if (t.name == nom)
            {
                return t.GetComponent<Collider>();
            }
        }
        return null;
    }
}

// Test-only marker put on a prefab: lists the clones the game makes of it.
public class Suivi : MonoBehaviour
{
    public static List<GameObject> Clones = new List<GameObject>();

    void Awake()
    {
        Clones.Add(gameObject);
    }
}
