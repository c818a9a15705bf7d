/*
 * Keeps the kill count and two level flags, saves them as three lines in joueur.sav, and switches
 * weapons on by kill thresholds.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ItemRecuperer : MonoBehaviour
{
    public int _nbTuer;
    public int _set1;
    public int _set2;
    public bool _niv1;
    public bool _niv2;
    public List<GameObject> _armes;

    private string Chemin()
    {
        return Path.Combine(Application.persistentDataPath, "joueur.sav");
    }

    public void SavePlayer()
    {
        File.WriteAllLines(Chemin(), new[] { _nbTuer.ToString(), _niv1.ToString(), _niv2.ToString() });
    }

    public void LoadPlayer()
    {
        if (File.Exists(Chemin()))
        {
            string[] lignes = File.ReadAllLines(Chemin());
            // Reads kills, then both flags, in save order; fewer than three lines or badly formed
            // text throws here.
            _nbTuer = int.Parse(lignes[0]);
            _niv1 = bool.Parse(lignes[1]);
            _niv2 = bool.Parse(lignes[2]);
        }
    }

    public void DeletePlayer()
    {
        File.Delete(Chemin());
        _nbTuer = 0;
        _niv1 = false;
        _niv2 = false;
    }

    public void ActiverLesArmes()
    {
        for (int i = 0; i < _armes.Count; i++)
        {
            // Weapon 0 always stays on; with _set1 = 5, weapon 1 turns on from 5 kills; any weapon
            // past index 2 is switched off.
            _armes[i].SetActive(i == 0 || (i == 1 && _nbTuer >= _set1) || (i == 2 && _nbTuer >= _set2));
        }
    }
}
