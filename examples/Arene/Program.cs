// The short host example: builds the arena scene with code, then plays Unity's part for 20 s of game time:
// the player walks forward (W) and fires (right click) at the Beeps that come; once a second it prints the state.
using UnityEditor;
using UnityEngine;
using UnityEngine.InputSystem;

Construction.Audio();
GameObject beep = Construction.Beep();
Construction.Sol();
GameObject joueur = Construction.Joueur(new Vector3(0, 1, 0));
joueur.GetComponentInChildren<FonctionArme>().bullet.AddComponent<Contact>();
ItemRecuperer item = joueur.GetComponent<ItemRecuperer>();
item.DeletePlayer();
GestionSalle salle = Construction.Salle(joueur, beep, 12);

InputSystem.Press("<Keyboard>/w");
for (int image = 1; image <= 1000; image++)
{
    if (image == 100)
    {
        InputSystem.Release("<Keyboard>/w");
    }
    if (image % 30 == 0)
    {
        InputSystem.Press("<Mouse>/rightButton");
    }
    else if (image % 30 == 2)
    {
        InputSystem.Release("<Mouse>/rightButton");
    }
    EditorApplication.Step();
    if (image % 50 == 0)
    {
        int vivants = 0, morts = 0;
        foreach (Transform t in salle._parent)
        {
            EnnemieEtatManager e = t.GetComponent<EnnemieEtatManager>();
            if (e != null && e._vieActuel > 0)
            {
                vivants++;
            }
            else
            {
                morts++;
            }
        }
        string portes = string.Concat(salle._open.ConvertAll(p => p.GetBool("Door") ? "O" : "-"));
        System.Console.WriteLine($"{Time.time,5:F1} s  minuteur {salle._timer[0].text}  portes {portes}  Beeps en vie {vivants}  morts {morts}  tués {item._nbTuer}  joueur z {joueur.transform.position.z:F1}");
    }
}
