using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BeepTests : Monde
{
    private readonly GameObject _beep;
    private readonly Transform _cible;

    public BeepTests()
    {
        Construction.Audio();
        _beep = Construction.Beep();
        _cible = Construction.Objet("Cible", null, new Vector3(0, 0, 10)).transform;
    }

    private static Color Oeil(EnnemieEtatManager e)
    {
        return e._yeux[0].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
    }

    private static bool Attaque(EnnemieEtatManager e)
    {
        // True when any one of the four attack bools is set, since the attack chosen is not fixed.
        return System.Array.Exists(new[] { "Attaque1", "Attaque2", "Attaque3", "AttaqueRare" }, e._anim.GetBool);
    }

    [Fact]
    public void HostileBeep()
    {
        EnnemieEtatManager e = Beep(_beep, Vector3.zero, _cible, b => b.attaque);
        AudioSource voix = e.GetComponent<AudioSource>();
        int demandes = 0, morts = 0;
        e._die.AddListener(g => demandes++);
        e._dieFoReal.AddListener(g => morts++);
        // Walking from z 0 toward the target at z 10, the Beep is about 3.4 units out after one
        // second.
        Secondes(1);
        Assert.True(e._anim.GetBool("Walk"));
        Assert.InRange(e.transform.position.z, 3.3f, 3.5f);
        // Hostile eyes are pure red.
        Assert.True(Oeil(e).r > 0.9f && Oeil(e).g == 0);
        Secondes(1.5f);
        // By 2.5 s the Beep is in reach and has raised _die exactly once.
        Assert.Equal(1, demandes);
        Assert.True(e._anim.GetBool("Stance"));
        Assert.True(Attaque(e));
        // Health starts at 30. The hit of 10 leaves 20 and plays one sound; 25 more gives −5, a
        // second sound and the death event.
        e.InfligerDegat(10);
        Assert.Single(voix.oneShots);
        e.InfligerDegat(25);
        Assert.Equal(1, morts);
        Assert.Equal(2, voix.oneShots.Count);
        // The state stays attaque for at least 1.4 s after death and turns to mort before 1.6 s.
        Secondes(1.4f);
        Assert.Same(e.attaque, e.CheckEtat());
        Secondes(0.2f);
        Assert.Same(e.mort, e.CheckEtat());
    }

    [Fact]
    public void FriendlyBeep()
    {
        EnnemieEtatManager proie = Beep(_beep, _cible.position, _cible, b => b.attaque);
        EnnemieEtatManager ami = Beep(_beep, Vector3.zero, proie.transform, b => b.attaque);
        List<GameObject> tournes = new List<GameObject>();
        ami._event.AddListener(tournes.Add);
        ami.ChangerEtat(ami.friend);
        Assert.Equal(ami.gameObject, tournes[0]);
        Secondes(1);
        Assert.True(ami._anim.GetBool("Walk"));
        Assert.InRange(ami.transform.position.z, 3.3f, 3.5f);
        Secondes(1.5f);
        Assert.True(ami._anim.GetBool("Stance"));
        Assert.True(Attaque(ami));
        Assert.Single(tournes);
        // A target at its own position means zero distance, so there is neither walking nor
        // stance.
        ami._pos = ami.transform;
        Pas();
        Assert.False(ami._anim.GetBool("Walk") || ami._anim.GetBool("Stance"));
        Assert.True(Oeil(ami).g > 0.9f && Oeil(ami).r == 0);
        ami._pos = proie._pos = null;
        proie._die.AddListener(tournes.Add);
        Pas();
        Assert.Equal(new[] { ami.gameObject, ami.gameObject, proie.gameObject, ami.gameObject }, tournes);
    }

    [Fact]
    public void CheeringBeep()
    {
        EnnemieEtatManager e = Object.Instantiate(_beep, new Vector3(10, 0, 0), Quaternion.identity).GetComponent<EnnemieEtatManager>();
        e._pos = _cible;
        e._cheer = true;
        // With _cheer set, fleeing shows as cheering: animator bool "1" or "2".
        e.ChangerEtat(e.flee);
        Assert.True(e._anim.GetBool("1") || e._anim.GetBool("2"));
        Secondes(26);
        Assert.NotEmpty(e.GetComponent<AudioSource>().oneShots);
        // The head aims 1.5 units above the target and the body faces it.
        Assert.Equal(_cible.position + new Vector3(0, 1.5f, 0), e._anim.lookAtPosition);
        Assert.Equal((_cible.position - e.transform.position).normalized, e.transform.forward);
        Assert.Equal(new Color(1, 0.92f, 0.016f), Oeil(e));
        // A cheering Beep refuses the hit: "NO" plays and health stays at 30.
        e.InfligerDegat(5);
        Assert.True(e._anim.GetBool("NO"));
        Assert.Equal(30, e._vieActuel);
        e._pos = null;
        // One frame with no target must not throw.
        Pas();
    }

    [Fact]
    public void Corpse()
    {
        EnnemieEtatManager e = Beep(_beep, Vector3.zero, _cible, b => b.attaque);
        Pas();
        e.gameObject.SendMessage("ActiverCol");
        e.ChangerEtat(e.mort);
        Pas();
        // Unity's == null is true for destroyed objects, so the corpse has lost its agent and
        // animator.
        Assert.True(e._agent == null && e._anim == null);
        foreach (Transform partie in e._boxTrigger)
        {
            Assert.Equal("Interaction", partie.tag);
        }
        e.InfligerDegat(5);
        // The hand trigger set by ActiverCol outlasts death until the 3 s fade clears it.
        Assert.True(e._main._box[0].isTrigger);
        Secondes(3);
        Assert.Equal(Color.white, Oeil(e));
        Assert.False(e._main._box[0].isTrigger);
        // Both the Beep and its hand are destroyed. e._main still reads because the C# object
        // outlives the Unity one.
        Assert.True(e == null && e._main == null);
    }

    [Fact]
    public void Corpse_is_removed_at_the_default_fade_speed()
    {
        EnnemieEtatManager e = Beep(_beep, Vector3.zero, _cible, b => b.mort);
        // Even at a fade speed of 0.01, the corpse is gone within 180 s.
        e._vitesseFade = 0.01f;
        Secondes(180);
        Assert.True(e == null);
    }

    [Fact]
    public void BeepHands()
    {
        GameObject joueur = Construction.Joueur(new Vector3(0, 1, 0));
        GestionDeLaVie vie = joueur.GetComponent<GestionDeLaVie>();
        EnnemieEtatManager a = Beep(_beep, new Vector3(0, 0, 3), joueur.transform, b => b.attaque);
        EnnemieEtatManager b = Beep(_beep, new Vector3(2, 0, 3), joueur.transform, b => b.attaque);
        Pas();
        GameObject main = a.GetComponentInChildren<HandBeep>().gameObject;
        main.SendMessage("OnTriggerEnter", joueur.GetComponent<Collider>());
        main.SendMessage("OnTriggerEnter", Partie(b, "Torse"));
        main.SendMessage("OnTriggerEnter", Partie(a, "Torse"));
        Pas();
        // A hostile hand costs the player 0.05 of the bar and ignores other Beeps.
        Assert.Equal(0.95f, vie._vie.value);
        Assert.Equal(30, b._vieActuel);
        Assert.Equal(30, a._vieActuel);
        a.ChangerEtat(a.friend);
        main.SendMessage("OnTriggerEnter", joueur.GetComponent<Collider>());
        main.SendMessage("OnTriggerEnter", Partie(b, "Torse"));
        main.SendMessage("OnTriggerEnter", Partie(b, "Tete"));
        Pas();
        Assert.Equal(0.95f, vie._vie.value);
        // As a friend, the hand skips the player and hits Beeps: torso 5, head 5 × 1.5 = 7.5, so
        // 30 − 12.5 = 17.5.
        Assert.Equal(30 - 5 - 5 * 1.5f, b._vieActuel, 3);
        a.gameObject.SendMessage("ActiverCol");
        Assert.True(a._main._box[0].isTrigger);
        a.gameObject.SendMessage("DesactiverCol");
        Assert.False(a._main._box[0].isTrigger);
        a.gameObject.SendMessage("DestroyCol");
        Pas();
        // DestroyCol removes the collider after one frame.
        Assert.True(a._main._box[0] == null);
    }
}
