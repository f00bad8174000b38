/*
 * Builds every object of a scene in code whenever the scene manager reports a load. The
 * constructor hooks sceneLoaded, and Build picks the scene by its name and assembles GameObjects,
 * components and prefab assets, sets the scripts' public fields and wires button and dropdown
 * listeners. Small factory methods each return what they built, so calls can nest inside field
 * assignments. Templates go through Engine.MakePrefab and are handed to scripts as fields, while
 * everything else stays live in the scene. stage01 runs BuildPlayerPart before BuildStage, because
 * the boss finds the player part's camera by its tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes, which are engine assets: whenever a scene loads, its objects are built
/// from the real scripts with their public fields set as the scene sets them, and the UI events wired.
/// </summary>
public class Scenes
{
    public Scenes()
    {
        // Engine.Reset sets sceneLoaded back to null, so an instance made before a reset stops
        // building scenes. Only the scene's name reaches Build, and the load mode is ignored.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    /// <summary>
    /// Public and static, so a caller can also build a scene directly. A name other than the four
    /// below builds nothing at all.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "title")
        {
            // The Button and the title script share one object, and the click goes straight to
            // title.OnClick.
            var button = Make("Start").AddComponent<Button>();
            button.onClick.AddListener(button.gameObject.AddComponent<title>().OnClick);
        }
        else if (scene == "tutorial")
        {
            BuildPlayerPart(false);
            // The three boxes below become children of this object. box_prefab is a fourth box,
            // kept as a prefab at the origin.
            var reset = Make("Box reset", new Vector3(-6, 3, 6));
            // MakePrefab keeps this box out of the running scene, so it only serves as the
            // template in box_prefab.
            var box = Engine.MakePrefab(Box("Box", Vector3.zero));
            reset.AddComponent<box_reset>().box_prefab = box;
            // i = 0, 1, 2 places the boxes at x = -6, -4 and -2, at height 0.5 and z = 4. Each box
            // is positioned first and parented to the reset object afterwards.
            for (int i = 0; i < 3; i++) Box("Box " + i, new Vector3(-6 + 2 * i, 0.5f, 4)).transform.parent = reset.transform;
            var gate = Make("Stage gate", new Vector3(0, 1, 8));
            // A 4 by 4 by 1 trigger, so the gate reports contact instead of blocking.
            Collider(gate, new Vector3(4, 4, 1), true);
            gate.AddComponent<go_to_stage01>();
        }
        else if (scene == "stage01")
        {
            // The order matters: BuildStage looks up the main camera by its tag, and only the
            // player part creates that camera.
            BuildPlayerPart(true);
            BuildStage();
        }
        else if (scene == "result")
        {
            // The four result labels start with empty text and are reachable only through
            // Write_result's fields.
            var result = Make("Result").AddComponent<Write_result>();
            result.time_text = Label("Time", "");
            result.fragments_text = Label("Fragments result", "");
            result.damage_text = Label("Damage result", "");
            result.total_text = Label("Grade", "");
            // Both buttons are stored in result.button1 and result.button2 and then hidden. The
            // assignment in parentheses yields the GameObject, so a single statement both stores
            // and deactivates it.
            var menu = Make("Menu").AddComponent<Button>();
            menu.onClick.AddListener(menu.gameObject.AddComponent<go_to_menu>().Go_to_mainmenu);
            var quit = Make("Quit").AddComponent<Button>();
            quit.onClick.AddListener(quit.gameObject.AddComponent<QuitGame>().Quit_Game);
            (result.button1 = menu.gameObject).SetActive(false);
            (result.button2 = quit.gameObject).SetActive(false);
        }
    }

    /// <summary>
    /// The parent is attached before the pose is set, so position is local to the parent, or a
    /// world position when parent is null. Rotation and scale are reset to identity and one.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = position;
        g.transform.localRotation = Quaternion.identity;
        g.transform.localScale = Vector3.one;
        return g;
    }

    /// <summary>
    /// Deactivates the object and hands back the same one, so creation and hiding fit in one
    /// expression.
    /// </summary>
    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static BoxCollider Collider(GameObject g, Vector3 size, bool trigger)
    {
        var c = g.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    static Rigidbody Body(GameObject g, bool gravity)
    {
        var rb = g.AddComponent<Rigidbody>();
        rb.useGravity = gravity;
        return rb;
    }

    /// <summary>
    /// The label's object has no parent unless one is given.
    /// </summary>
    static Text Label(string name, string text, GameObject parent = null)
    {
        var t = Make(name, default, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// play = false only clears playOnAwake. The object itself stays active.
    /// </summary>
    static GameObject Particles(string name, GameObject parent, bool play = true)
    {
        var g = Make(name, default, parent);
        g.AddComponent<ParticleSystem>().playOnAwake = play;
        return g;
    }

    /// <summary>
    /// This is a property, not a field, so each read builds a new prefab. BuildPlayerPart reads it
    /// once and shares the result, while every Box and the boss missile get their own.
    /// </summary>
    static GameObject HitEffect => Engine.MakePrefab(Particles("Hit effect", null)).AddComponent<Effect_Hit>().gameObject;

    /// <summary>
    /// Also a property: each read makes a new fragments prefab.
    /// </summary>
    static GameObject Fragments => Engine.MakePrefab(Make("Fragments effect")).AddComponent<Destroy_own>().gameObject;

    static GameObject Box(string name, Vector3 position)
    {
        // Boxes are tagged Enemy, use gravity and have a solid one-unit collider.
        var box = Make(name, position, null, "Enemy");
        Body(box, true);
        Collider(box, Vector3.one, false);
        box.AddComponent<Enemy_common>();
        box.AddComponent<rubble>().break_effect_prefab = HitEffect;
        return box;
    }

    /// <summary>
    /// Shared by every projectile prefab. Gravity is off unless the caller turns it back on, as the
    /// grenade does, and the trigger collider reports overlaps rather than blocking.
    /// </summary>
    static GameObject Shot<T>(string name, Vector3 size) where T : MonoBehaviour, new()
    {
        var g = Engine.MakePrefab(Make(name));
        Body(g, false);
        Collider(g, size, true);
        g.AddComponent<T>();
        return g;
    }

    /// <summary>Manager, camera rig, player with its weapons, HUD, menus and terrain.</summary>
    static void BuildPlayerPart(bool stage)
    {
        // Thick enough that no shot steps over it in one fixed step.
        Collider(Make("Terrain", new Vector3(0, -50, 0), null, "Terrain"), new Vector3(2000, 100, 2000), false);

        // The HUD canvas is the parent of most on-screen items below, and stage01 later hands it
        // to stage_clear as its UI.
        var hud = Make("HUD", default, null);
        hud.AddComponent<Canvas>();
        var manager_obj = Make("Manager", default, null, "Manager");
        var manager = manager_obj.AddComponent<Manager>();
        // The tutorial is practice: only stage01 counts the run's totals.
        manager.measure = stage;
        // Creation_Menu_UI shares the manager's object. Its hand and shoulder fields are filled
        // only after those objects are built further down.
        var menu_sc = manager_obj.AddComponent<Creation_Menu_UI>();

        var stand = Make("Camera stand", new Vector3(1, 1, 0));
        // The camera is a child of the stand at local (0, 2.5, -6), so it moves and turns with the
        // stand.
        var camera_obj = Make("Main Camera", new Vector3(0, 2.5f, -6), stand, "MainCamera");
        camera_obj.AddComponent<Camera>();
        var rotation = camera_obj.AddComponent<Camera_rotation>();
        var aim = camera_obj.AddComponent<Camera_aim>();
        rotation.camerastand = stand;
        // Look position is a separate object at the origin, not a child of the camera or the
        // stand.
        rotation.lookPos = Make("Look position");
        // Made without Make so that it gets a RectTransform. Its world position is 300 to the
        // right of (960, 540).
        var circle_edge = new GameObject("Circle edge", typeof(RectTransform));
        circle_edge.transform.parent = hud.transform;
        circle_edge.transform.position = new Vector3(960 + 300, 540, 0);
        aim.right_circle = circle_edge;
        aim.ui_canvas = hud.GetComponent<Canvas>();
        aim.marker_1 = Off(Make("Marker", default, hud));
        // The loop below adds 3 + 8 + 2 + 6 × 4 × 2 = 61 prefab markers. The eight boss parts are
        // the four tails, two pods and two hatches that BuildStage gives Boss02.
        aim.markers = new List<GameObject>();
        // One marker for each object stage01 can have on its lock list at once: three enemies, eight boss
        // parts, two dropped enemies and a six-round salvo of four missiles from each of two pods.
        for (int i = 0; i < 3 + 8 + 2 + 6 * 4 * 2; i++) aim.markers.Add(Engine.MakePrefab(Make("Lock marker " + i)));

        // At y = 1 with a collider 2 high, the player spans y = 0 to 2. That bottom sits on the
        // terrain's top face: its centre is at -50 and it is 100 high.
        var player_obj = Make("Player", new Vector3(0, 1, 0), null, "Player");
        rotation.player = player_obj;
        Body(player_obj, true);
        Collider(player_obj, new Vector3(1, 2, 1), false);
        var player = player_obj.AddComponent<Player>();
        player.animator = player_obj.AddComponent<Animator>();
        // The transitions of the player's animator controller: a swing into an Attack state, then back to idle.
        player.animator.AddTransition("swipe_trigger", "Attack", 1);
        player.animator.AddTransition("swing_trigger", "Attack", 1);
        player.animator.AddTransition("to_idle_trigger", "", 1);
        // The break and smoke effects start inactive. The damage effect stays active but does not
        // play until something starts it.
        player.break_effect = Off(Particles("Break effect", player_obj));
        player.smoke_effect = Off(Particles("Smoke effect", player_obj));
        player.damage_effect = Particles("Damage effect", player_obj, false);

        // The hit effect and fragments prefab are read once here and shared by the sword, both
        // bullets, the explosion, the missile, the ring blade and the megablade.
        var hit = HitEffect;
        var fragments = Fragments;
        var left_hand = Make("Left hand", new Vector3(-1, 0, 0), player_obj);
        // The sword is this hand's only weapon and starts selected.
        var left_weapons = left_hand.AddComponent<Use_Weapon>();
        left_weapons.is_blade = true;
        var sword = Make("sword", new Vector3(0, 0, 1), left_hand);
        sword.AddComponent<Weapon_Status>();
        // A 0.3 by 0.3 by 2 trigger centred one unit ahead of the hand, so it spans z = 0 to 2 in
        // the hand's space.
        Collider(sword, new Vector3(0.3f, 0.3f, 2), true);
        var blade = sword.AddComponent<Sword01>();
        blade.damage = 100;
        blade.emit_fragment = 10;
        // u_w_sc points the sword back at its hand's Use_Weapon.
        blade.u_w_sc = left_weapons;
        blade.slash_effect_prefab = hit;
        blade.fragments_prefab = fragments;
        left_weapons.all_weapons = new[] { sword };
        left_weapons.selected_weapon = sword;

        var right_hand = Make("Right hand", new Vector3(1, 0.5f, 0), player_obj);
        var arm = right_hand.AddComponent<Arm_aim>();
        arm.animator = player.animator;
        // Deviation_shot works on the right hand itself, with bullet_speed 100, the same speed
        // each gun's Weapon_Status gets below.
        var lead = right_hand.AddComponent<Deviation_shot>();
        lead.own_object = right_hand;
        lead.bullet_speed = 100;
        var right_weapons = right_hand.AddComponent<Use_Weapon>();
        // As long as one fixed step's travel at the bullets' speed, so that no bullet steps over a target.
        var bullet = Shot<Bullet>("Bullet", new Vector3(0.2f, 0.2f, 100 * 0.02f));
        // The piercing bullet is the same shot with Through set and attack 200. The plain bullet
        // keeps Bullet's own defaults.
        var through = Shot<Bullet>("Piercing bullet", new Vector3(0.2f, 0.2f, 100 * 0.02f));
        through.GetComponent<Bullet>().Through = true;
        through.GetComponent<Bullet>().attack = 200;
        foreach (var b in new[] { bullet, through })
        {
            b.GetComponent<Bullet>().hit_effect_prefab = hit;
            b.GetComponent<Bullet>().fragments_prefab = fragments;
        }
        var grenade = Shot<Grenade>("Grenade", new Vector3(0.3f, 0.3f, 0.3f));
        // Shot turned gravity off, so the grenade switches it back on to fall in flight.
        grenade.GetComponent<Rigidbody>().useGravity = true;
        grenade.GetComponent<Grenade>().speed = 40;
        // The explosion is a prefab of its own with an 8-unit trigger cube. It is reached only
        // through the grenade's explosion_prefab.
        var blast = Engine.MakePrefab(Make("Explosion"));
        Collider(blast, new Vector3(8, 8, 8), true);
        var blast_sc = blast.AddComponent<explosion>();
        blast_sc.hit_effect_prefab = hit;
        blast_sc.fragments_prefab = fragments;
        grenade.GetComponent<Grenade>().explosion_prefab = blast;
        var guns = new List<GameObject>();
        // Each tuple gives a gun's name, its shot prefab and the interval between shots. The order
        // matches the dropdown options and cost_list below, so index 0 is the machinegun in all
        // three.
        foreach (var (name, shot, interval) in new[] { ("machinegun", bullet, 0.15f), ("sniperrifle", through, 1f), ("grenadelauncher", grenade, 1f) })
        {
            var gun_obj = Make(name, default, right_hand);
            gun_obj.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            // The muzzle sits 1.5 along the gun's own z axis, so it follows the -90 degree turn
            // about x set just above.
            Make("muzzle", new Vector3(0, 0, 1.5f), gun_obj);
            gun_obj.AddComponent<Weapon_Status>().m_bullet_speed = 100;
            var gun = gun_obj.AddComponent<Gun01>();
            gun.bullet_prefab = shot;
            gun.interval = interval;
            gun.debug_pyramid = Make(name + " pyramid");
            gun.muzzle_flash = Particles(name + " flash", gun_obj, false);
            // Only the machinegun stays active, and it is guns[0], the weapon selected next.
            guns.Add(name == "machinegun" ? gun_obj : Off(gun_obj));
        }
        right_weapons.all_weapons = guns.ToArray();
        right_weapons.selected_weapon = guns[0];

        var left_shoulder = Make("Left shoulder", new Vector3(-0.8f, 1.2f, 0), player_obj);
        var missile = Shot<Missile01>("Missile", new Vector3(0.3f, 0.3f, 0.6f));
        missile.GetComponent<Missile01>().hit_effect_prefab = hit;
        missile.GetComponent<Missile01>().fragments_prefab = fragments;
        var launcher = left_shoulder.AddComponent<Missile_Launcher>();
        launcher.missile_prefab = missile;

        var right_shoulder = Make("Right shoulder", new Vector3(0.8f, 1.2f, 0), player_obj);
        var rings = right_shoulder.AddComponent<Use_ringblade>();
        // The two ring offsets sit half a unit ahead of the shoulder, on either side.
        rings.offsets = new[] { Make("Ring offset 0", new Vector3(0.5f, 0, 0.5f), right_shoulder), Make("Ring offset 1", new Vector3(-0.5f, 0, 0.5f), right_shoulder) };
        rings.ringblade_prefab = Shot<Ring_brade>("Ring blade", new Vector3(1, 0.2f, 1));
        rings.ringblade_prefab.GetComponent<Ring_brade>().hit_effect_prefab = hit;
        rings.ringblade_prefab.GetComponent<Ring_brade>().fragments_prefab = fragments;
        var mega_obj = Make("Megablade launcher", default, right_shoulder);
        mega_obj.AddComponent<Deviation_shot>();
        var mega = mega_obj.AddComponent<Use_Megablade>();
        var blade_obj = Engine.MakePrefab(Make("Megablade"));
        Collider(blade_obj, new Vector3(1, 4, 1), true);
        // The megablade prefab carries an Enemy_common with enable_lockon off.
        blade_obj.AddComponent<Enemy_common>().enable_lockon = false;
        var mega_sc = blade_obj.AddComponent<Megablade>();
        // At y = -2, bottom sits on the lower face of the blade's 4-high collider.
        mega_sc.bottom = Make("bottom", new Vector3(0, -2, 0), blade_obj);
        mega_sc.particle1 = Particles("Blade particles 1", blade_obj);
        mega_sc.particle2 = Particles("Blade particles 2", blade_obj);
        mega_sc.hit_effect_prefab = hit;
        mega_sc.fragments_prefab = fragments;
        mega.megablade_prefab = blade_obj;

        // These fill the Creation_Menu_UI added to the manager near the top of this method.
        menu_sc.lefthand_obj = left_hand;
        menu_sc.righthand_obj = right_hand;
        menu_sc.leftshoulder_obj = left_shoulder;
        menu_sc.rightshoulder_obj = right_shoulder;

        var energy_text = Label("Energy", "", hud);
        var energy = energy_text.gameObject.AddComponent<EnergyUI>();
        energy.gauge = Make("Energy gauge", default, hud).AddComponent<Image>();
        energy.m_green = new Color(0, 1, 0);
        energy.m_red = Color.red;
        // Each gauge pairs a Text label with a separate Image object on the HUD.
        Label("HP", "", hud).gameObject.AddComponent<HP_UI>().gauge = Make("HP gauge", default, hud).AddComponent<Image>();
        Label("Fragments", "", hud).gameObject.AddComponent<Fragments_UI>();
        var missile_gauge = Make("Missile gauge", default, hud);
        missile_gauge.AddComponent<Image>();
        // Each Skil_gauge and Skil_text gets only the field for its own launcher: missiles, rings
        // or megablade.
        missile_gauge.AddComponent<Skil_gauge>().M_L_sc = launcher;
        var ring_gauge = Make("Ring gauge", default, hud);
        ring_gauge.AddComponent<Image>();
        ring_gauge.AddComponent<Skil_gauge>().U_r_SC = rings;
        var mega_gauge = Make("Mega gauge", default, hud);
        mega_gauge.AddComponent<Image>();
        mega_gauge.AddComponent<Skil_gauge>().U_M_sc = mega;
        Label("Missile skill", "", hud).gameObject.AddComponent<Skil_text>().M_L_sc = launcher;
        Label("Ring skill", "", hud).gameObject.AddComponent<Skil_text>().U_R_sc = rings;
        Label("Mega skill", "", hud).gameObject.AddComponent<Skil_text>().U_M_sc = mega;
        var boss_bar = Make("Boss HP", default, hud);
        boss_bar.AddComponent<Slider>();
        boss_bar.AddComponent<Boss_HP_UI>();

        var gameover_obj = Make("Gameover", default, hud);
        // The Gameover image starts fully transparent, with alpha 0.
        gameover_obj.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        var gameover = gameover_obj.AddComponent<Gameover_UI>();
        gameover.text_obj = Off(Label("Gameover text", "GAME OVER", gameover_obj).gameObject);
        // Both buttons are children of the hidden text object, so they are hidden and shown along
        // with it.
        var title_button = Make("Title", default, gameover.text_obj).AddComponent<Button>();
        title_button.onClick.AddListener(gameover.Go_to_title);
        var end_button = Make("End", default, gameover.text_obj).AddComponent<Button>();
        end_button.onClick.AddListener(gameover.GameEnd);
        // The player holds the Gameover object itself, not its Gameover_UI script.
        player.gameover_UI = gameover_obj;

        // The creation menu starts hidden. The dropdown and the Create button are built inside it.
        var menu_panel = Off(Make("Creation menu", default, hud));
        menu_sc.creation_menu_UI_obj = menu_panel;
        var dropdown_obj = Make("Weapons", default, menu_panel);
        var dropdown = dropdown_obj.AddComponent<Dropdown>();
        foreach (var weapon in new[] { "machine gun", "sniper rifle", "grenade launcher" })
            dropdown.options.Add(new Dropdown.OptionData(weapon));
        var dropdown_sc = dropdown_obj.AddComponent<Creation_DropDown_UI>();
        var create_obj = Make("Create", default, menu_panel);
        var create = create_obj.AddComponent<Button>();
        var create_sc = create_obj.AddComponent<Creation_Button_UI>();
        create_sc.my_text = create_obj.AddComponent<Text>();
        create_sc.C_D_UI_sc = dropdown_sc;
        // 100, 300 and 500 follow the dropdown's order: machine gun, sniper rifle, grenade
        // launcher.
        create_sc.cost_list = new List<float> { 100, 300, 500 };
        dropdown_sc.creation_menu_UI_obj = menu_panel;
        dropdown_sc.creation_button_UI = create_obj;
        dropdown_sc.holder_obj = right_hand;
        // Of the three weapon panels, only the machinegun's starts active, matching the gun
        // selected at the start. The panels hang off the HUD, not off the menu panel.
        dropdown_sc.machinegun_UI = Make("Machinegun panel", default, hud);
        dropdown_sc.sniperrifle_UI = Off(Make("Sniperrifle panel", default, hud));
        dropdown_sc.grenadelauncher_UI = Off(Make("Grenadelauncher panel", default, hud));
        // The lambda drops the dropdown's new index, because OnValueChanged is called without
        // arguments.
        dropdown.onValueChanged.AddListener(value => dropdown_sc.OnValueChanged());
        create.onClick.AddListener(create_sc.OnClick);

        // The pause menu starts hidden, and its Cancel and Quit buttons call the manager.
        var pause = Off(Make("Pause menu", default, hud));
        manager.exit_menu_ui = pause;
        var cancel = Make("Cancel", default, pause).AddComponent<Button>();
        cancel.onClick.AddListener(manager.Push_Cancel);
        var quit = Make("Quit", default, pause).AddComponent<Button>();
        quit.onClick.AddListener(manager.Push_Quit);

        if (stage)
        {
            // Only stage01 gets stage_clear. Its Whiteout is a white image at alpha 0 placed
            // outside the HUD canvas.
            var clear = manager_obj.AddComponent<stage_clear>();
            clear.UI = hud;
            var white = Make("Whiteout").AddComponent<Image>();
            white.color = new Color(1, 1, 1, 0);
            clear.image_white = white;
        }
    }

    /// <summary>
    /// A turret has hp 1000 and a 2-unit body, with a barrel 1 above the base and a muzzle 1.5
    /// ahead of the barrel. The bullet prefab is passed in so that callers can share one.
    /// </summary>
    static GameObject Turret(string name, Vector3 position, GameObject bullet)
    {
        var turret = Make(name, position, null, "Enemy");
        Body(turret, true);
        Collider(turret, new Vector3(2, 2, 2), false);
        turret.AddComponent<Animator>();
        turret.AddComponent<Enemy_common>().hp = 1000;
        turret.AddComponent<Deviation_shot>();
        var ground = turret.AddComponent<Enemy_ground>();
        ground.barrel = Make("barrel", new Vector3(0, 1, 0), turret);
        ground.muzzle = Make("muzzle", new Vector3(0, 0, 1.5f), ground.barrel);
        ground.bullet_prefab = bullet;
        return turret;
    }

    /// <summary>
    /// Unlike the turret, the drone keeps Enemy_common's default hp. It fires from two muzzles half
    /// a unit to either side and half a unit ahead.
    /// </summary>
    static GameObject Drone(string name, Vector3 position, GameObject bullet)
    {
        var drone = Make(name, position, null, "Enemy");
        Body(drone, true);
        Collider(drone, Vector3.one, false);
        drone.AddComponent<Animator>();
        drone.AddComponent<Enemy_common>();
        drone.AddComponent<Deviation_shot>();
        var flying = drone.AddComponent<Enemy_flying>();
        flying.move_speed = 2;
        flying.rot_speed = 30;
        flying.r_muzzle = Make("right muzzle", new Vector3(0.5f, 0, 0.5f), drone);
        flying.L_muzzle = Make("left muzzle", new Vector3(-0.5f, 0, 0.5f), drone);
        flying.bullet_prefab = bullet;
        flying.attack = 10;
        flying.fragments_emit = 50;
        flying.attack_range = 60;
        return drone;
    }

    /// <summary>
    /// Boss parts are tagged EnemyHit and have 500 hp, a solid 1.5-unit collider and two hidden
    /// particle children. Their Enemy_collider is added disabled.
    /// </summary>
    static GameObject Part(string name, Vector3 position, GameObject parent)
    {
        var part = Make(name, position, parent, "EnemyHit");
        Collider(part, new Vector3(1.5f, 1.5f, 1.5f), false);
        part.AddComponent<Enemy_common>().hp = 500;
        var breakable = part.AddComponent<Breakable_parts>();
        breakable.particle1 = Off(Particles(name + " smoke", part));
        breakable.particle2 = Off(Particles(name + " repair", part));
        part.AddComponent<Enemy_collider>().enabled = false;
        return part;
    }

    static Material Material(float shade)
    {
        // Every boss material uses the Standard shader with _Shade set to the given number.
        // BuildStage passes 0 for the start and current materials, 1 for new_material and 2 for
        // dead_material.
        var m = new Material(Shader.Find("Standard"));
        m.SetFloat("_Shade", shade);
        return m;
    }

    /// <summary>Floors of enemies in front of the player and Boss02 in its arena.</summary>
    static void BuildStage()
    {
        // One enemy bullet prefab is shared by every turret and drone, the dropped ones included.
        var enemy_bullet = Shot<Bullet_E>("Enemy bullet", new Vector3(0.2f, 0.2f, 0.5f));
        var floor1 = Make("Floor 1").AddComponent<Destroy_floor>();
        var floor2 = Make("Floor 2").AddComponent<Destroy_floor>();
        floor1.enemies = new[] { Turret("Turret", new Vector3(0, 1, 30), enemy_bullet), Drone("Drone", new Vector3(10, 3, 65), enemy_bullet) };
        // Floor 1 is flagged start_up and names Floor 2 as its next_floor. Floor 2 has no next
        // floor.
        floor1.start_up = true;
        floor1.next_floor = floor2.gameObject;
        floor2.enemies = new[] { Turret("Turret 2", new Vector3(-10, 1, 40), enemy_bullet) };

        // The boss is tagged Boss02 and placed at (200, 30, 400), far from the player's start.
        var boss_obj = Make("Boss02", new Vector3(200, 30, 400), null, "Boss02");
        Collider(boss_obj, new Vector3(6, 3, 10), false);
        boss_obj.AddComponent<Enemy_collider>();
        var boss = boss_obj.AddComponent<Boss02>();
        boss.parent_obj = Make("Tail root", new Vector3(0, 0, -5), boss_obj);
        for (int i = 0; i < 4; i++)
        {
            // i - 1.5 spreads the four tails across x = -1.5, -0.5, 0.5 and 1.5 under the tail
            // root. Each tail holds a breakable part one unit further back.
            var tail = Make("Tail " + i, new Vector3(i - 1.5f, 0, -1), boss.parent_obj);
            Part("Tail part " + i, new Vector3(0, 0, -1), tail);
            boss.tails.Add(tail);
        }
        for (int i = 0; i < 2; i++)
        {
            // 4 * i - 2 puts the pods at x = -2 and 2, each with a hatch two units below it.
            boss.pods.Add(Part("Pod " + i, new Vector3(4 * i - 2, 0, 2), boss_obj));
            boss.hatches.Add(Part("Hatch " + i, new Vector3(4 * i - 2, -2, 0), boss_obj));
        }
        boss.barrier = Off(Make("Barrier", default, boss_obj));
        boss.start_material = Material(0);
        boss.m_material = Material(0);
        boss.new_material = Material(1);
        boss.dead_material = Material(2);
        // Finds the camera that BuildPlayerPart made. The dead camera also carries the MainCamera
        // tag but is created only after this lookup, and it starts inactive.
        boss.main_camera = GameObject.FindWithTag("MainCamera");
        boss.dead_camera = Off(Make("Dead camera", new Vector3(0, 10, -30), boss_obj, "MainCamera"));
        boss.dead_camera.AddComponent<Camera>();
        boss.dead_effect1 = Off(Particles("Dead effect 1", boss_obj));
        boss.dead_effect2 = Off(Particles("Dead effect 2", boss_obj));
        boss.laser_prefab = Shot<laser_E>("Laser", new Vector3(0.3f, 0.3f, 1));
        boss.laser_prefab_R = Shot<laser_E>("Repaired laser", new Vector3(0.3f, 0.3f, 1));
        boss.laser_prefab_R.GetComponent<laser_E>().attack = 30;
        boss.laser03_prefab = Shot<laser03_E>("Laser 03", new Vector3(0.3f, 0.3f, 1));
        boss.laser03_prefab_R = Shot<laser03_E>("Repaired laser 03", new Vector3(0.3f, 0.3f, 1));
        boss.laser03_prefab_R.GetComponent<laser03_E>().attack = 30;
        var boss_missile = Shot<Missile_E>("Enemy missile", new Vector3(0.4f, 0.4f, 1));
        // Unlike the player's shots, the boss missile also carries an Enemy_common, with 50 hp.
        boss_missile.AddComponent<Enemy_common>().hp = 50;
        boss_missile.GetComponent<Missile_E>().hit_particle = HitEffect;
        boss.missile_prefab = boss_missile;
        // The dropped enemies are full turret and drone builds, turned into prefabs at the origin.
        boss.tank_prefab = Engine.MakePrefab(Turret("Dropped turret", default, enemy_bullet));
        boss.drone_prefab = Engine.MakePrefab(Drone("Dropped drone", default, enemy_bullet));
    }
}
