/*
 * Drives the player through Unity's input system and checks movement, camera look, pause, melee
 * weapons, the three spells and the health HUD, advancing time one physics step at a time. The
 * constructor builds the audio manager, a Beep prefab, the floor and a player standing at (0,1,0),
 * then steps once. Hostile adds a Beep in its attack state aimed at the player. Key presses go
 * through InputSystem.Press/Release or Appuyer, and time through Pas and Secondes, where one
 * second is 50 steps. Hits are delivered by sending OnTriggerEnter or OnCollisionEnter straight to
 * a weapon or projectile, with a body-part collider found by Partie. Unlocks come from writing
 * ItemRecuperer._nbTuer before a cycle key is pressed.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class JoueurTests : Monde
{
    private readonly GameObject _joueur;
    private readonly GameObject _beep;
    private readonly Transform _cam;
    private readonly Magie _magie;
    private readonly ItemRecuperer _item;

    public JoueurTests()
    {
        Construction.Audio();
        _beep = Construction.Beep();
        Construction.Sol();
        _joueur = Construction.Joueur(new Vector3(0, 1, 0));
        // The camera child carries the pitch and the player root carries the yaw, so Look checks
        // the two transforms separately.
        _cam = _joueur.GetComponentInChildren<Camera>().transform;
        _magie = _joueur.GetComponentInChildren<Magie>();
        _item = _joueur.GetComponent<ItemRecuperer>();
        // One step lets the freshly built objects run their first update before any test presses a
        // key.
        Pas();
    }

    /// <summary>
    /// Places a Beep z units ahead of the player on the forward axis, in its attack state and
    /// targeting the player, then steps once so it is live before a hit is sent.
    /// </summary>
    private EnnemieEtatManager Hostile(float z)
    {
        EnnemieEtatManager e = Beep(_beep, new Vector3(0, 0, z), _joueur.transform, b => b.attaque);
        Pas();
        return e;
    }

    [Fact]
    public void Move()
    {
        AudioSource pas = _joueur.GetComponent<AudioSource>();
        InputSystem.Press("<Keyboard>/w");
        // Secondes(1) is 50 steps, and holding W moves the player 3 units along z, so the walk
        // speed is 3 per second. The footstep AudioSource stays enabled only while the player
        // moves.
        Secondes(1);
        Assert.Equal(new Vector3(0, 1, 3), _joueur.transform.position);
        Assert.True(pas.enabled);
        InputSystem.Release("<Keyboard>/w");
        // A stick value of (1,0) strafes along x at the same 3 units per second as the keyboard.
        InputSystem.Press("<Gamepad>/leftStick", new Vector2(1, 0));
        Secondes(1);
        Assert.Equal(new Vector3(3, 1, 3), _joueur.transform.position);
        InputSystem.Release("<Gamepad>/leftStick");
        Pas();
        Assert.False(pas.enabled);
        // The cursor stays locked and hidden throughout play and is only freed by the pause menu.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void Move_falls_until_the_ground_check_holds()
    {
        _joueur.transform.position = new Vector3(0, 3, 0);
        // After 25 steps the player has started to fall from y=3 but has not landed yet. After 100
        // more steps it rests at y=1 on the floor, checked to 3 decimals.
        Secondes(0.5f);
        Assert.True(_joueur.transform.position.y < 3 && _joueur.transform.position.y > 1);
        Secondes(2);
        Assert.Equal(1, _joueur.transform.position.y, 3);
    }

    [Fact]
    public void Pause()
    {
        MouvementJoueur m = _joueur.GetComponent<MouvementJoueur>();
        InputSystem.Press("<Keyboard>/w");
        // W is still held when Escape opens the menu, so the unchanged position after 50 steps
        // shows that movement is frozen while paused.
        Pas();
        Appuyer("<Keyboard>/escape");
        Vector3 arret = _joueur.transform.position;
        Secondes(1);
        Assert.True(m.monUI.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.Equal(arret, _joueur.transform.position);
        Appuyer("<Gamepad>/start");
        Secondes(1);
        Assert.False(m.monUI.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        // Gamepad Start closes the menu, and because W is still held the player walks the full 3
        // units in the next second.
        Assert.Equal(arret.z + 3, _joueur.transform.position.z, 3);
    }

    [Fact]
    public void Look()
    {
        InputSystem.Press("<Mouse>/delta", new Vector2(10, 5));
        Pas();
        // A mouse delta of (10,5) gives a pitch of -10 and a yaw of 20, so both axes are doubled
        // and vertical input is inverted. A right stick x of -5 then turns the yaw from 20 back to
        // 10.
        Assert.Equal(Quaternion.Euler(-10, 0, 0), _cam.localRotation);
        Assert.Equal(Quaternion.Euler(0, 20, 0), _joueur.transform.rotation);
        InputSystem.Release("<Mouse>/delta");
        InputSystem.Press("<Gamepad>/rightStick", new Vector2(-5, 0));
        Pas();
        Assert.Equal(Quaternion.Euler(0, 10, 0), _joueur.transform.rotation);
    }

    [Fact]
    public void Look_pitch_is_clamped_to_minus_80_and_69()
    {
        // Extreme deltas show the pitch limits: 1000 upward stops at -80, and 1000 downward stops
        // at 69 after two steps.
        InputSystem.Press("<Mouse>/delta", new Vector2(0, 1000));
        Pas();
        Assert.Equal(Quaternion.Euler(-80, 0, 0), _cam.localRotation);
        InputSystem.Press("<Mouse>/delta", new Vector2(0, -1000));
        Pas(2);
        Assert.Equal(Quaternion.Euler(69, 0, 0), _cam.localRotation);
    }

    [Fact]
    public void Melee()
    {
        Arme arme = _joueur.GetComponentInChildren<Arme>();
        // Two kills unlock a second weapon, so Q steps to weapon 1 and the left shoulder wraps
        // back to weapon 0.
        _item._nbTuer = 2;
        Appuyer("<Keyboard>/q");
        Assert.True(arme._weapon[1].activeSelf);
        Assert.False(arme._weapon[0].activeSelf);
        Appuyer("<Gamepad>/leftShoulder");
        Assert.True(arme._weapon[0].activeSelf);
        // An attack makes the blade collider a trigger and sets the Attaque0 animator flag.
        Appuyer("<Mouse>/leftButton");
        BoxCollider lame = arme._weapon[0].GetComponent<BoxCollider>();
        Assert.True(lame.isTrigger);
        Assert.True(arme.GetComponent<Animator>().GetBool("Attaque0"));
        EnnemieEtatManager e = Hostile(5);
        arme._weapon[0].SendMessage("OnTriggerEnter", Partie(e, "Torse"));
        // The Beep starts with 30 health, so a torso hit deals 10. After the hit the blade is no
        // longer a trigger, so one swing lands only once.
        Assert.Equal(20, e._vieActuel);
        Assert.False(lame.isTrigger);
        Appuyer("<Gamepad>/leftTrigger");
        arme._weapon[0].SendMessage("OnTriggerEnter", Partie(e, "Tete"));
        // The left trigger re-arms the blade, and a head hit deals 1.4 times the torso damage: 20
        // - 14 = 6.
        Assert.Equal(20 - 10 * 1.4f, e._vieActuel, 3);
        arme.gameObject.SendMessage("Son");
        Assert.Equal(arme._swing, arme.GetComponent<AudioSource>().oneShots[0]);
        // A null collider must not log an error, because Monde's Dispose requires an empty error
        // stream.
        arme.gameObject.SendMessage("OnTriggerEnter", null);
        Appuyer("<Mouse>/leftButton");
        arme.gameObject.SendMessage("DeactiverCollider");
        Assert.False(lame.isTrigger);
    }

    [Fact]
    public void Weapon_and_spell_cycles_stay_within_the_unlocks()
    {
        Arme arme = _joueur.GetComponentInChildren<Arme>();
        Appuyer("<Keyboard>/q");
        Appuyer("<Keyboard>/e");
        // With nothing unlocked, both Q and E leave weapon 0 and spell 0 selected.
        Assert.True(arme._weapon[0].activeSelf && !arme._weapon[1].activeSelf);
        Assert.True(_magie._weapon[0].GetComponent<FonctionArme>().enabled);
        _item._nbTuer = 4;
        Appuyer("<Keyboard>/q");
        Appuyer("<Keyboard>/q");
        // Four kills unlock three weapons. Two Q presses reach weapon 2 and a third wraps back to
        // weapon 0.
        Assert.True(arme._weapon[2].activeSelf);
        Appuyer("<Keyboard>/q");
        Assert.True(arme._weapon[0].activeSelf);
    }

    [Fact]
    public void SpellChoice()
    {
        _item._nbTuer = 4;
        // Switching to spell 1, the telekinesis hand, enables its PickUp and renderer and hides
        // and disables the fire spell.
        Appuyer("<Keyboard>/e");
        Assert.True(_magie._weapon[1].GetComponent<PickUp>().enabled);
        Assert.True(_magie._weapon[1].GetComponent<MeshRenderer>().enabled);
        Assert.False(_magie._weapon[0].GetComponent<FonctionArme>().enabled);
        Assert.False(_magie._weapon[0].GetComponent<MeshRenderer>().enabled);
        Appuyer("<Gamepad>/rightShoulder");
        // Selecting spell 2 makes its FonctionArme the one held in _delaiFeu. The next E press
        // wraps from spell 2 to spell 0.
        Assert.Same(_magie._weapon[2].GetComponent<FonctionArme>(), _magie._delaiFeu);
        Assert.False(_magie._weapon[1].GetComponent<PickUp>().enabled);
        Appuyer("<Keyboard>/e");
        Assert.True(_magie._weapon[0].GetComponent<FonctionArme>().enabled);
        Assert.False(_magie._weapon[2].GetComponent<FonctionArme>().enabled);
        // Setting _aUnItem raises the HasObj animator flag one step later.
        _magie._pickUp._aUnItem = true;
        Pas();
        Assert.True(_magie.GetComponent<Animator>().GetBool("HasObj"));
    }

    [Fact]
    public void FireSpell()
    {
        FonctionArme feu = _magie._weapon[0].GetComponent<FonctionArme>();
        // Suivi on the bullet prefab records every clone the spell fires. bulletsLeft is set to 1
        // for the shot.
        feu.bullet.AddComponent<Suivi>();
        Construction.Regler(feu, "bulletsLeft", 1);
        EnnemieEtatManager e = Hostile(6);
        Appuyer("<Keyboard>/e");
        // The expected aim runs from the attack point to height 1.8 on the near face of the Beep's
        // head collider.
        Vector3 visee = new Vector3(0, 1.8f, Partie(e, "Tete").bounds.min.z) - feu.attackPoint.position;
        Appuyer("<Mouse>/rightButton");
        GameObject balle = Assert.Single(Suivi.Clones);
        Assert.True(_magie.GetComponent<Animator>().GetBool("Magie"));
        Assert.Equal(feu._sonTir, feu.GetComponent<AudioSource>().oneShots[0]);
        Vector3 v = balle.GetComponent<Rigidbody>().velocity;
        // The bullet flies at speed 20 along that aim and faces its velocity.
        Assert.Equal(visee.normalized * 20, v);
        Assert.Equal(v.normalized, balle.transform.forward);
        // Firing shrinks the hand below a scale of 0.1. While it is small, a second trigger press
        // spawns nothing.
        Assert.True(feu.transform.localScale.x < 0.1f);
        Appuyer("<Gamepad>/rightTrigger");
        Assert.Single(Suivi.Clones);
        Secondes(0.6f);
        // After 30 steps the hand is back to full scale and the next press fires a second bullet.
        Assert.Equal(Vector3.one, feu.transform.localScale);
        Appuyer("<Gamepad>/rightTrigger");
        Assert.Equal(2, Suivi.Clones.Count);
        balle.SendMessage("OnCollisionEnter", new Collision(Partie(e, "Torse")));
        // A fire bullet deals 20 to the torso (30 to 10). It is destroyed by the next step, which
        // Unity's overloaded == reports as null.
        Assert.Equal(10, e._vieActuel, 3);
        Pas();
        Assert.True(balle == null);
    }

    [Fact]
    public void Projectile_doubles_on_the_head_spares_the_dead_and_stays_unless_estFusil()
    {
        EnnemieEtatManager e = Hostile(6);
        GameObject balle = Construction.Objet("Balle");
        // A bare projectile moving at 5 deals 10 on a head hit, double its speed.
        balle.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        balle.AddComponent<Projectil>();
        balle.SendMessage("OnCollisionEnter", new Collision(Partie(e, "Tete")));
        Assert.Equal(20, e._vieActuel, 3);
        // Once the Beep is dead, further hits leave its health unchanged. A projectile without
        // estFusil is still alive a step later.
        e.ChangerEtat(e.mort);
        balle.SendMessage("OnCollisionEnter", new Collision(Partie(e, "Torse")));
        Assert.Equal(20, e._vieActuel, 3);
        Pas();
        Assert.True(balle != null);
    }

    [Fact]
    public void Telekinesis()
    {
        _item._nbTuer = 2;
        Appuyer("<Keyboard>/e");
        PickUp main = _magie._pickUp;
        // The crate carries the Interaction tag and sits 2 units ahead at camera height.
        GameObject caisse = Construction.Objet("Caisse", null, new Vector3(0, 1.8f, 2), "Interaction");
        Construction.Boite(caisse, Vector3.one);
        Rigidbody rb = caisse.AddComponent<Rigidbody>();
        rb.mass = 2;
        InputSystem.Press("<Mouse>/rightButton");
        // Holding the button grabs the crate: it becomes kinematic, is parented to the camera,
        // gains CollisionEnnemie and plays the grab sound. The hand's AudioSource is registered
        // exactly once in GestAudio.
        Assert.True(rb.isKinematic);
        Assert.Same(_cam, caisse.transform.parent);
        Assert.NotNull(caisse.GetComponent<CollisionEnnemie>());
        Assert.Equal(main._grab, main._son.oneShots[0]);
        Assert.Single(GestAudio.instance.tBeepLists.FindAll(s => s == main._son));
        Pas(5);
        InputSystem.Release("<Mouse>/rightButton");
        Assert.Null(caisse.transform.parent);
        Assert.False(rb.isKinematic);
        Vector3 dir = caisse.transform.position - main.transform.position;
        // On release the crate is thrown along the hand-to-crate direction with force divided by
        // mass twice, so a mass of 2 divides it by 4.
        Assert.Equal(dir * main._shootForce / rb.mass / rb.mass, rb.velocity);
        Assert.Equal(main._push, main._son.oneShots[1]);
        EnnemieEtatManager e = Hostile(5);
        caisse.SendMessage("OnCollisionEnter", new Collision(Partie(e, "Torse")));
        // The thrown crate deals damage equal to its speed.
        Assert.Equal(30 - rb.velocity.magnitude, e._vieActuel, 3);
        Appuyer("<Mouse>/rightButton");
        caisse.transform.position = new Vector3(0, 1.8f, 9);
        // With the crate moved 9 units ahead and 55 steps waited, a new press leaves it where it
        // is.
        Secondes(1.1f);
        InputSystem.Press("<Mouse>/rightButton");
        Assert.Null(caisse.transform.parent);
    }

    [Fact]
    public void Telekinesis_throws_when_the_hand_has_shrunk()
    {
        _item._nbTuer = 2;
        Appuyer("<Gamepad>/rightShoulder");
        GameObject caisse = Construction.Objet("Caisse", null, new Vector3(0, 1.8f, 2), "Interaction");
        Construction.Boite(caisse, Vector3.one);
        caisse.AddComponent<Rigidbody>();
        InputSystem.Press("<Gamepad>/rightTrigger");
        // After 25 steps the crate is still held. By 55 steps the hand has shrunk, the crate has
        // been thrown and _aUnItem is cleared.
        Secondes(0.5f);
        Assert.NotNull(caisse.transform.parent);
        Secondes(0.6f);
        Assert.Null(caisse.transform.parent);
        Assert.False(_magie._pickUp._aUnItem);
    }

    [Fact]
    public void FriendshipSpell()
    {
        _item._nbTuer = 4;
        FonctionArme amitie = _magie._weapon[2].GetComponent<FonctionArme>();
        amitie.bullet.AddComponent<Suivi>();
        EnnemieEtatManager e = Hostile(6);
        Appuyer("<Keyboard>/e");
        // Starting from spell 0, two E presses reach spell 2, the friendship spell.
        Appuyer("<Keyboard>/e");
        Appuyer("<Mouse>/rightButton");
        GameObject coeur = Assert.Single(Suivi.Clones);
        coeur.SendMessage("OnCollisionEnter", new Collision(Partie(e, "Torse")));
        // A heart hit turns the hostile Beep friendly, and the heart is destroyed by the next
        // step.
        Assert.Same(e.friend, e.CheckEtat());
        Pas();
        Assert.True(coeur == null);
    }

    [Fact]
    public void Friendship_spares_fleeing_or_dead_Beeps_and_passes_the_player()
    {
        EnnemieEtatManager fuyard = Beep(_beep, new Vector3(3, 0, 3), _joueur.transform, b => b.flee);
        EnnemieEtatManager mort = Hostile(6);
        // Health below zero counts as dead even though the state is still attack.
        mort._vieActuel = -1;
        GameObject coeur = Construction.Objet("Coeur");
        coeur.AddComponent<ProjectilDeLamitier>();
        // Touching the player neither destroys the heart nor stops it.
        coeur.SendMessage("OnCollisionEnter", new Collision(_joueur.GetComponent<Collider>()));
        Pas();
        Assert.True(coeur != null);
        coeur.SendMessage("OnCollisionEnter", new Collision(Partie(fuyard, "Tete")));
        coeur.SendMessage("OnCollisionEnter", new Collision(Partie(mort, "Torse")));
        // Fleeing and dead Beeps keep their states when hit by the heart.
        Assert.Same(fuyard.flee, fuyard.CheckEtat());
        Assert.Same(mort.attaque, mort.CheckEtat());
    }

    [Fact]
    public void HealthAndHud()
    {
        GestionDeLaVie vie = _joueur.GetComponent<GestionDeLaVie>();
        _item._nbTuer = 2;
        vie.InfligerDegat(25);
        Pas();
        // The health slider shows a fraction: 25 damage leaves 0.75.
        Assert.Equal(0.75f, vie._vie.value);
        // With two kills the telekinesis icon is shown and the friendship icon is hidden, and the
        // telekinesis bar is full.
        Assert.Equal(1, vie._barreTelek.value);
        Assert.True(vie._telekRf.activeSelf);
        Assert.False(vie._friendRef.activeSelf);
        _magie._weapon[0].transform.localScale = Vector3.one * 0.5f;
        vie.InfligerDegat(75);
        Pas(2);
        // The fire bar mirrors the fire hand's scale. A total of 100 damage sends the player to
        // the Hub scene within two steps.
        Assert.Equal(0.5f, vie._barreFeu.value);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
    }
}
