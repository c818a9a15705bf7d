/*
 * Builds arenas, story triggers, exits and the hub from Construction and checks their timing,
 * spawning, music, doors and the save round trip. The constructor adds Suivi to the Beep prefab,
 * so every Beep instantiated during a test lands in Suivi.Clones, which Monde clears before each
 * test. Beeps reads the Beeps parented under a room, and Volume reads the current volume of a
 * GestAudio track. Hub saves a chosen progress, clears the live fields and then activates a
 * hand-wired GestionHub, so the hub's shown state can only come from the save.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SalleTests : Monde
{
    private readonly GestAudio _audio;
    private readonly GameObject _beep;
    private readonly GameObject _joueur;
    private readonly ItemRecuperer _item;

    public SalleTests()
    {
        _audio = Construction.Audio();
        _beep = Construction.Beep();
        _beep.AddComponent<Suivi>();
        Construction.Sol();
        _joueur = Construction.Joueur(new Vector3(0, 1, 0));
        _item = _joueur.GetComponent<ItemRecuperer>();
    }

    /// <summary>
    /// Returns one entry per child of _parent, in child order, which is the order that Arena zips
    /// against the spawn points.
    /// </summary>
    private static List<EnnemieEtatManager> Beeps(GestionSalle salle)
    {
        List<EnnemieEtatManager> liste = new List<EnnemieEtatManager>();
        foreach (Transform t in salle._parent)
        {
            liste.Add(t.GetComponent<EnnemieEtatManager>());
        }
        return liste;
    }

    private float Volume(TypePiste type)
    {
        // First throws if GestAudio has no track of the given type.
        return _audio.tInfoPistes.First(p => p.type == type).source.volume;
    }

    [Fact]
    public void Arena()
    {
        GestionSalle salle = Construction.Salle(_joueur, _beep, 75);
        AudioSource son = salle.GetComponent<AudioSource>();
        // At 95 steps the arena music is at full volume, the float track is silent, only the
        // opening clip has played and the first door is still shut.
        Secondes(1.9f);
        Assert.Equal(1, Volume(TypePiste.Arene));
        Assert.Equal(0, Volume(TypePiste.Float));
        Assert.Equal(new[] { salle._clip[0] }, son.oneShots);
        Assert.False(salle._open[0].GetBool("Door"));
        // The first Beep cloned is the cheering spectator. It flees and stands on the first cheer
        // point.
        EnnemieEtatManager cheer = Suivi.Clones[0].GetComponent<EnnemieEtatManager>();
        Assert.True(cheer._cheer && cheer.CheckEtat() == cheer.flee && cheer.transform.position == salle._posCher[0].position);
        Assert.False(_item._armes[1].activeSelf);
        // Ten more steps open the first door and play the door sound.
        Secondes(0.2f);
        Assert.True(salle._open[0].GetBool("Door"));
        Assert.Equal(salle._sonPorte, son.oneShots[1]);
        List<EnnemieEtatManager> beeps = Beeps(salle);
        // Each Beep under the room lies within 0.5 of its _pos1 spawn point, paired by order.
        Assert.All(salle._pos1.Zip(beeps), p => Assert.InRange(Vector3.Distance(p.First.position, p.Second.transform.position), 0, 0.5f));
        // With 75 passed to Salle, the first timer reads 01:14 after 105 steps.
        Assert.Equal("01:14", salle._timer[0].text);
        beeps[0].InfligerDegat(100);
        beeps[1].InfligerDegat(100);
        // Two kills raise _nbTuer to 2, which unlocks weapon 1, shows the pop-up and plays the
        // unlock sound last.
        Assert.Equal(2, _item._nbTuer);
        Assert.True(salle._popUp.activeSelf && _item._armes[1].activeSelf);
        Assert.Equal(salle._unlock, son.oneShots.Last());
        Secondes(2);
        // Two seconds later the room holds three Beeps.
        Assert.Equal(3, Beeps(salle).Count);
    }

    [Fact]
    public void Arena_opens_the_next_door_once_time_is_up_and_the_room_is_clear()
    {
        // With 1 passed, the timer reads 00:00 after 160 steps, yet the next door stays shut while
        // Beeps remain.
        GestionSalle salle = Construction.Salle(_joueur, _beep, 1);
        Secondes(3.2f);
        Assert.Equal("00:00", salle._timer[0].text);
        Secondes(3);
        Assert.False(salle._open[1].GetBool("Door"));
        Beeps(salle).ForEach(b => b.InfligerDegat(100));
        // Killing them all opens door 1 within 105 steps, after which the timer reads 00:01.
        Secondes(2.1f);
        Assert.True(salle._open[1].GetBool("Door"));
        Assert.Equal("00:01", salle._timer[0].text);
    }

    [Fact]
    public void Arena_gives_friendly_and_hostile_Beeps_the_nearest_enemy()
    {
        GestionSalle salle = Construction.Salle(_joueur, _beep, 75);
        Secondes(2.1f);
        List<EnnemieEtatManager> beeps = Beeps(salle);
        // A Beep turned friendly targets the nearest hostile one, and within two seconds that
        // hostile Beep targets it back.
        beeps[0].ChangerEtat(beeps[0].friend);
        Assert.Same(beeps[1].transform, beeps[0]._pos);
        Secondes(2);
        Assert.Same(beeps[0].transform, beeps[1]._pos);
    }

    [Fact]
    public void StoryTrigger()
    {
        GestionSalle salle = Construction.Salle(_joueur, _beep, 75);
        GameObject recit = Construction.Objet("Recit", salle.gameObject);
        recit.AddComponent<NaratifCollider>();
        GameObject deblocage = Construction.Objet("Deblocage", salle.gameObject);
        deblocage.AddComponent<NaratifCollider>()._estUnlock = true;
        Pas();
        // The story trigger fires twice, but it closes the door and spawns only one Beep, at
        // _pos2[0], so repeated entries do nothing more.
        recit.SendMessage("OnTriggerEnter", _joueur.GetComponent<Collider>());
        recit.SendMessage("OnTriggerEnter", _joueur.GetComponent<Collider>());
        Assert.True(salle._open[0].GetBool("Close"));
        Assert.Equal(salle._pos2[0].position, Assert.Single(Beeps(salle)).transform.position);
        _item._nbTuer = 3;
        // The unlock trigger, with 3 kills, builds the room's NavMesh and saves progress, which
        // LoadPlayer restores after the field is zeroed.
        deblocage.SendMessage("OnTriggerEnter", _joueur.GetComponent<Collider>());
        Assert.NotNull(salle.GetComponent<Unity.AI.Navigation.NavMeshSurface>().navMeshData);
        _item._nbTuer = 0;
        _item.LoadPlayer();
        Assert.Equal(3, _item._nbTuer);
    }

    [Fact]
    public void Exits()
    {
        GameObject sortie = Construction.Objet("Sortie");
        ColliderSalle c = sortie.AddComponent<ColliderSalle>();
        c._gestion = sortie.AddComponent<GestionScene>();
        c._scene = "Niveau2";
        c._estFinNiv = true;
        c._item = _item;
        _item._nbTuer = 5;
        sortie.SendMessage("OnTriggerEnter", _joueur.GetComponent<Collider>());
        // The end-of-level exit waits beyond 10 steps and loads Niveau2 within two more. It also
        // saves 5 kills with level 1 done and level 2 not.
        Secondes(0.2f);
        Assert.NotEqual("Niveau2", SceneManager.GetActiveScene().name);
        Pas(2);
        Assert.Equal("Niveau2", SceneManager.GetActiveScene().name);
        EditorApplication.NewScene();
        ItemRecuperer lu = new GameObject().AddComponent<ItemRecuperer>();
        lu.LoadPlayer();
        Assert.True(lu._nbTuer == 5 && lu._niv1 && !lu._niv2);
        c = new GameObject().AddComponent<ColliderSalle>();
        c._gestion = c.gameObject.AddComponent<GestionScene>();
        c._estSupp = true;
        c._item = lu;
        // A delete exit, fired by any collider tagged Player, loads Hub and resets the save to 0
        // kills with level 1 not done.
        c.gameObject.SendMessage("OnTriggerEnter", new GameObject { tag = "Player" }.AddComponent<BoxCollider>());
        Pas();
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        lu.LoadPlayer();
        Assert.True(lu._nbTuer == 0 && !lu._niv1);
    }

    private GestionHub Hub(int tues, bool niv2)
    {
        _item._nbTuer = tues;
        _item._niv1 = true;
        _item._niv2 = niv2;
        // Saving and then zeroing the live fields means the hub can only show this progress by
        // loading it.
        _item.SavePlayer();
        _item._nbTuer = 0;
        _item._niv1 = _item._niv2 = false;
        GameObject go = Construction.Objet("Hub");
        // Unity gives components added to an inactive object no Awake until activation, so every
        // field is wired before the hub first runs. The single Step then runs its start-up.
        go.SetActive(false);
        GestionHub hub = go.AddComponent<GestionHub>();
        go.AddComponent<AudioSource>();
        hub._item = _item;
        hub._beep = _beep;
        hub._intro = Construction.Clip("Intro");
        hub._fin = Construction.Clip("Fin");
        hub._text = go.AddComponent<TextMeshProUGUI>();
        hub._textSet1 = Construction.Objet("Set1", go).AddComponent<TextMeshProUGUI>();
        hub._textSet2 = Construction.Objet("Set2", go).AddComponent<TextMeshProUGUI>();
        hub._spawn = Construction.Objet("Chute", go, new Vector3(5, 3, 5)).transform;
        hub._anim = Construction.Objet("Porte1", go).AddComponent<Animator>();
        hub._anim2 = Construction.Objet("Porte2", go).AddComponent<Animator>();
        hub._posJoueur = _joueur.transform;
        hub._ennemie.Add(Object.Instantiate(_beep, new Vector3(-5, 0, 5), Quaternion.identity).GetComponent<EnnemieEtatManager>());
        go.SetActive(true);
        Pas();
        return hub;
    }

    [Fact]
    public void HubScene()
    {
        GestionHub hub = Hub(3, false);
        EnnemieEtatManager spectateur = hub._ennemie[0];
        // After level 1 only, the pre-placed spectator flees toward the player. The three texts
        // read 3, 2 and 4, and 3 kills enable weapon 1 but not weapon 2.
        Assert.True(spectateur.CheckEtat() == spectateur.flee && spectateur._pos == _joueur.transform);
        Assert.Equal(new[] { "3", "2", "4" }, new[] { hub._text.text, hub._textSet1.text, hub._textSet2.text });
        Assert.True(_item._armes[1].activeSelf && !_item._armes[2].activeSelf);
        // Clones[0] is the spectator placed by Hub, and Clones[1] is the first Beep spawned by the
        // hub itself, already dead.
        EnnemieEtatManager corps = Suivi.Clones[1].GetComponent<EnnemieEtatManager>();
        Assert.Same(corps.mort, corps.CheckEtat());
        Secondes(1);
        // By 50 steps the hub has spawned three bodies, all at the drop point. Only door 1 is
        // open, and only the intro has played.
        Assert.Equal(4, Suivi.Clones.Count);
        Assert.All(Suivi.Clones.Skip(1), c => Assert.Equal(hub._spawn.position, c.transform.position));
        Assert.True(hub._anim.GetBool("Door") && !hub._anim2.GetBool("Door"));
        Assert.Equal(new[] { hub._intro }, hub.GetComponent<AudioSource>().oneShots);
        Assert.True(Volume(TypePiste.Hub) > 0.6f && Volume(TypePiste.Arene) == 0);
    }

    [Fact]
    public void Hub_after_level_2_plays_the_ending_and_no_intro()
    {
        GestionHub hub = Hub(4, true);
        // After level 2 the second door opens and only the ending plays.
        Assert.True(hub._anim2.GetBool("Door"));
        Assert.Equal(new[] { hub._fin }, hub.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void Hub_without_an_item_still_plays_the_hub_music()
    {
        // Without _item or a player wired, the hub still raises the hub music above 0.6 within 50
        // steps, and Dispose confirms no error was logged.
        GameObject go = Construction.Objet("Hub");
        go.SetActive(false);
        GestionHub hub = go.AddComponent<GestionHub>();
        hub._text = go.AddComponent<TextMeshProUGUI>();
        hub._intro = Construction.Clip("Intro");
        go.SetActive(true);
        Secondes(1);
        Assert.True(Volume(TypePiste.Hub) > 0.6f);
    }

    [Fact]
    public void Save()
    {
        _item._nbTuer = 3;
        _item._niv2 = true;
        _item.SavePlayer();
        EditorApplication.NewScene();
        ItemRecuperer lu = new GameObject().AddComponent<ItemRecuperer>();
        lu.LoadPlayer();
        // The save round trip keeps the kill count and both level flags.
        Assert.True(lu._nbTuer == 3 && !lu._niv1 && lu._niv2);
        lu._set1 = 3;
        lu._set2 = 5;
        lu._armes.AddRange(new[] { new GameObject(), new GameObject(), new GameObject() });
        // With _set1=3 and _set2=5, weapon 1 is enabled at 3 kills but not at 2, and weapon 2 only
        // at 5.
        lu.ActiverLesArmes();
        Assert.Equal(new[] { true, true, false }, lu._armes.Select(a => a.activeSelf));
        lu._nbTuer = 2;
        lu.ActiverLesArmes();
        Assert.Equal(new[] { true, false, false }, lu._armes.Select(a => a.activeSelf));
        lu._nbTuer = 5;
        lu.ActiverLesArmes();
        Assert.Equal(new[] { true, true, true }, lu._armes.Select(a => a.activeSelf));
        // DeletePlayer resets the fields. The later LoadPlayer leaves the 9 untouched, so no save
        // is left to read.
        lu.DeletePlayer();
        Assert.True(lu._nbTuer == 0 && !lu._niv2);
        lu._nbTuer = 9;
        lu.LoadPlayer();
        Assert.Equal(9, lu._nbTuer);
    }
}
