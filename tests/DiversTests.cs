using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DiversTests : Monde
{
    /// <summary>
    /// Names the new object after the component type; each call makes a separate object.
    /// </summary>
    private static T Poser<T>(Vector3 position = default) where T : Component
    {
        return Construction.Objet(typeof(T).Name, null, position).AddComponent<T>();
    }

    [Fact]
    public void Music()
    {
        GestAudio gest = Construction.Audio();
        // This is a second GestAudio copy; the final assert checks that instance stays the first.
        Object.Instantiate(gest.gameObject, Vector3.zero, Quaternion.identity);
        AudioSource arene = gest.tInfoPistes[1].source, hub = gest.tInfoPistes[0].source;
        gest.ChangerEtatLecturePiste(TypePiste.Arene, true);
        // The fade-in is about halfway at 0.76 s and complete by 1.56 s.
        Secondes(0.76f);
        Assert.InRange(arene.volume, 0.45f, 0.55f);
        Secondes(0.8f);
        Assert.Equal(1, arene.volume);
        gest.ChangerEtatLecturePiste(TypePiste.Arene, false);
        gest.ChangerEtatLecturePiste(TypePiste.Hub, true);
        AudioSource reste = Poser<AudioSource>(), parti = Poser<AudioSource>();
        gest.EnnemieSpawn(reste);
        gest.EnnemieSpawn(parti);
        // A source destroyed after EnnemieSpawn must drop out of tBeepLists, leaving only reste.
        Object.Destroy(parti.gameObject);
        Secondes(1.6f);
        Assert.Equal(0, arene.volume);
        gest.ChangerVolumeGlobal(0.5f);
        // Global volume 0.5 reaches the hub track, the effect source and registered Beep sources.
        // The stopped arena track stays at 0.
        Assert.Equal(new[] { 0.5f, 0, 0.5f, 0.5f }, new[] { hub.volume, arene.volume, gest.GetComponent<AudioSource>().volume, reste.volume });
        Assert.Equal(new[] { reste }, gest.tBeepLists);
        AudioClip clip = Construction.Clip("Effet");
        gest.JouerEffetSonore(clip);
        // Pitch is randomized per effect within 0.6 to 1.4.
        Assert.InRange(gest.GetComponent<AudioSource>().pitch, 0.6f, 1.4f);
        Assert.Equal(new[] { clip }, gest.GetComponent<AudioSource>().oneShots);
        Assert.Same(gest, GestAudio.instance);
    }

    [Fact]
    public void Options_keeps_one_instance_and_its_audio_manager()
    {
        GestAudio gest = Construction.Audio();
        Options options = Options.instance;
        Assert.Same(gest, options.gestAudio);
        Construction.Audio();
        SceneManager.LoadScene("Arene");
        Pas(2);
        // Boolean tests on Unity objects fail once they are destroyed, so both originals must
        // survive the second Audio and the scene load.
        Assert.True(Options.instance == options && options && GestAudio.instance == gest && gest);
    }

    [Fact]
    public void OptionSliders()
    {
        GestAudio gest = Construction.Audio();
        ConversionUi ui = Poser<ConversionUi>();
        ui._mainSlider = Poser<Slider>();
        ui._sliderSensibiliter = Poser<Slider>();
        ui._cam = Poser<MouvementCamera>();
        ui._cam._corpJoueur = ui.transform;
        Pas();
        Assert.Equal(new[] { 1, 0.2f }, new[] { ui._mainSlider.value, ui._sliderSensibiliter.value });
        ui._mainSlider.value = 0.3f;
        ui._sliderSensibiliter.value = 0.5f;
        // Sensitivity slider 0.5 gives 250, which is 500 per slider unit.
        Assert.Equal(new[] { 0.3f, 250 }, new[] { gest.volumeGlobal, ui._cam.sensibiliteSouris });
    }

    [Fact]
    public void PopUpHides()
    {
        GameObject popUp = Construction.Objet("PopUp");
        popUp.SetActive(false);
        popUp.AddComponent<PopUp>();
        popUp.SetActive(true);
        // The pop-up hides between 2.9 and 3.1 s after activation.
        Secondes(2.9f);
        Assert.True(popUp.activeSelf);
        Secondes(0.2f);
        Assert.False(popUp.activeSelf);
    }

    [Fact]
    public void SoundTrigger()
    {
        GestAudio gest = Construction.Audio();
        CollisionAudio zone = Poser<CollisionAudio>();
        AudioSource son = zone.gameObject.AddComponent<AudioSource>();
        zone._clipAJouer = Construction.Clip("Voix");
        Pas();
        GameObject joueur = Construction.Objet("Joueur", null, default, "Player");
        zone.gameObject.SendMessage("OnTriggerEnter", Poser<BoxCollider>());
        // The untagged collider is ignored, and the same player entering twice plays the clip
        // once.
        zone.gameObject.SendMessage("OnTriggerEnter", joueur.AddComponent<BoxCollider>());
        zone.gameObject.SendMessage("OnTriggerEnter", joueur.GetComponent<BoxCollider>());
        Assert.Equal(new[] { zone._clipAJouer }, son.oneShots);
        Assert.Contains(son, gest.tBeepLists);
    }

    [Fact]
    public void Trap()
    {
        GameObject corps = Construction.Objet("Corps");
        Collider pied = Construction.Objet("Pied", corps).AddComponent<BoxCollider>();
        Poser<FoolsNet>().gameObject.SendMessage("OnTriggerEnter", pied);
        Pas();
        // Touching a child collider destroys its parent body too.
        Assert.True(corps == null && pied == null);
    }

    [Fact]
    public void SceneButtons()
    {
        bool quitte = false;
        Application.quitting += () => quitte = true;
        Poser<GestionScene>().Quitter();
        Assert.True(quitte);
        Poser<GestionScene>().ChangerSceneFin("Fin");
        Secondes(6.9f);
        // No scene loads before about 7 s, so the name is still empty.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Secondes(0.2f);
        Assert.Equal("Fin", SceneManager.GetActiveScene().name);
        Poser<GestionScene>().ChangerScene("Menu");
        Pas();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void IntroClick()
    {
        Construction.Objet("Camera", null, new Vector3(0, 1, 0), "MainCamera").AddComponent<Camera>();
        Construction.Boite(Construction.Objet("Vitre", null, new Vector3(0, 1, 3)), Vector3.one);
        GameObject plan = Construction.Objet("Plan", null, new Vector3(0, 1, 6));
        plan.layer = LayerMask.NameToLayer("PlaneIntro");
        Construction.Boite(plan, Vector3.one);
        Rigidbody rb = plan.AddComponent<Rigidbody>();
        Poser<ClickIntro>();
        Pas();
        InputSystem.Press("<Mouse>/position", new Vector2(960, 540));
        Appuyer("<Mouse>/leftButton");
        Pas(2);
        // The Vitre box sits between the camera and the plane on the centre ray. Even so, the
        // PlaneIntro plane must be pushed, at 10 along z.
        Assert.Equal(new Vector3(0, 0, 10), rb.velocity);
    }

    [Fact]
    public void FlickeringLight()
    {
        Light lumiere = Poser<Light>();
        Intensite i = lumiere.gameObject.AddComponent<Intensite>();
        i._active = true;
        i._minimume = 2;
        i._maximum = 4;
        i._vitesseFade = 10;
        i._intervale = 1;
        Secondes(1);
        // 200 frames are sampled; the tolerances allow slight over- and undershoot of 2 and 4.
        float[] vues = Enumerable.Range(0, 200).Select(n => { Pas(); return lumiere.intensity; }).ToArray();
        Assert.InRange(vues.Min(), 1.8f, 2.5f);
        Assert.InRange(vues.Max(), 3, 4.2f);
        i._active = false;
        Pas();
        float arret = lumiere.intensity;
        i._active = true;
        Secondes(0.1f);
        // Reactivation resumes the changes within 0.1 s.
        Assert.NotEqual(arret, lumiere.intensity);
    }

    [Fact]
    public void FlickeringLight_on_and_off()
    {
        Light lumiere = Poser<Light>();
        Intensite i = lumiere.gameObject.AddComponent<Intensite>();
        i._active = i._onOff = true;
        i._vitesseFade = 10;
        i._minimume = i._maximum = 4;
        i._intervale = 1;
        Secondes(0.3f);
        // With min and max both 4, on-off mode still ramps to about 1 and later back to 0.
        Assert.InRange(lumiere.intensity, 1, 1.3f);
        Secondes(1.3f);
        Assert.InRange(lumiere.intensity, -0.3f, 0);
    }

    [Fact]
    public void IntroCrowd()
    {
        Construction.Audio();
        GameObject beep = Construction.Beep();
        beep.AddComponent<Suivi>();
        SpawnIntro s = Poser<SpawnIntro>();
        s._list.Add(Construction.Objet("A", null, new Vector3(-2, 0, 5)).transform);
        s._list.Add(Construction.Objet("B", null, new Vector3(2, 1, 8)).transform);
        s._beep = beep;
        s._pos = s.transform;
        Secondes(1);
        Assert.Equal(4, Suivi.Clones.Count);
        // The box runs from (−2, 0, 5) to (2, 1, 8), exactly the span of A and B.
        Assert.All(Suivi.Clones.Skip(1), c => Assert.True(new Bounds(new Vector3(0, 0.5f, 6.5f), new Vector3(4, 1, 3)).Contient(c.transform.position)));
        EnnemieEtatManager corps = Suivi.Clones[3].GetComponent<EnnemieEtatManager>();
        // The fourth clone spawns already dead.
        Assert.Same(corps.mort, corps.CheckEtat());
    }

    [Fact]
    public void Mover()
    {
        DeplacerEntreDeuxPoint d = Poser<DeplacerEntreDeuxPoint>();
        d._list.Add(Construction.Objet("A", null, new Vector3(0, 0, 1)).transform);
        d._list.Add(Construction.Objet("B", null, new Vector3(0, 0, -1)).transform);
        d._vitesse = 5;
        // From the origin to A is 1 unit at speed 5, so 0.2 s. A to B is 2 units, so 0.4 s, and
        // then it turns back toward A.
        Secondes(0.2f);
        Assert.Equal(new Vector3(0, 0, 1), d.transform.position);
        Secondes(0.42f);
        Assert.Equal(new Vector3(0, 0, -1), d.transform.position);
        Secondes(0.1f);
        Assert.Equal(new Vector3(0, 0, -0.6f), d.transform.position);
    }

    [Fact]
    public void MenuHighlight()
    {
        UI ui = Poser<UI>();
        ui._text = ui.gameObject.AddComponent<TextMeshProUGUI>();
        ((ISelectHandler)ui).OnSelect(new BaseEventData());
        Assert.Equal(Color.white, ui._text.color);
        ((IDeselectHandler)ui).OnDeselect(new BaseEventData());
        Assert.Equal(Color.black, ui._text.color);
    }

    [Fact]
    public void Light2DOnOff()
    {
        GameObject go = Construction.Objet("Ombre");
        go.SetActive(false);
        Light2D lumiere = go.AddComponent<Light2D>();
        go.AddComponent<PolygonCollider2D>().enabled = false;
        CircleCollider2D cercle = go.AddComponent<CircleCollider2D>();
        OnOff o = go.AddComponent<OnOff>();
        o._active = o._estUnEnnemie = true;
        o._vitesseFade = 5;
        o._intervale = 1;
        o._ennemie = go;
        go.SetActive(true);
        Pas(3);
        // It starts dark, with the circle collider off and tag "Morphable". Once lit, it becomes
        // "Ennemie" with the collider on.
        Assert.True(lumiere.intensity < 0.3f && !cercle.enabled && go.tag == "Morphable");
        Secondes(0.2f);
        Assert.True(lumiere.intensity > 0.3f && cercle.enabled && go.tag == "Ennemie");
        Secondes(0.5f);
        Assert.Equal(1, lumiere.intensity);
        Secondes(1);
        Assert.True(lumiere.intensity < 1);
        o._active = false;
        Pas();
        float arret = lumiere.intensity;
        o._active = true;
        Secondes(1.2f);
        // Reactivation resumes the changes.
        Assert.NotEqual(arret, lumiere.intensity);
    }
}

internal static class Boites
{
    /// <summary>
    /// Inclusive on every face, so positions exactly on A or B count as inside.
    /// </summary>
    public static bool Contient(this Bounds b, Vector3 p)
    {
        return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && p.z >= b.min.z && p.z <= b.max.z;
    }
}
