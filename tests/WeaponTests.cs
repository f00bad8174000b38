/*
 * Checks aiming and every weapon: lock-on by Camera_aim, line of sight and lead, the arm aim, the
 * guns and their bullets, the grenade, sword, missiles, ring and mega blades, and the skill HUD.
 * Enemies are moved into or out of view with Move, bullets are spawned from a weapon's prefab
 * between two points with Spawn, and effects are read from hp, fragments, Manager totals and clone
 * counts. Aim is the Camera_aim on the main camera, holding target_object, enemy_list,
 * lockon_objects and markers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lock-on, aiming, guns, bullets, grenade, sword, missiles, ring and mega blades, skill HUD.</summary>
public class WeaponTests : Stage
{
    static Camera_aim Aim => Get<Camera_aim>("Main Camera");
    static Enemy_common Turret => Get<Enemy_common>("Turret");

    static void Move(string name, Vector3 position) => Find(name).transform.position = position;

    [Fact]
    public void Lock_on_picks_the_enemy_nearest_the_screen_centre_and_marks_it()
    {
        Load("stage01");
        // At (3, 3.5, 40) the drone is nearest the screen centre, so it becomes the target with a
        // Marker; holding Mouse1 hides the marker but keeps the target.
        Move("Drone", new Vector3(3, 3.5f, 40));
        Run(0.04f);
        Assert.Same(Find("Drone"), Aim.target_object);
        Assert.NotNull(Find("Marker"));
        Input.Press(KeyCode.Mouse1);
        Run(0.04f);
        Assert.Null(Find("Marker"));
        Assert.Same(Find("Drone"), Aim.target_object);
    }

    [Fact]
    public void Lock_on_leaves_out_enemies_outside_the_circle_behind_the_camera_or_dead()
    {
        Load("stage01");
        // x = 100 at z = 40 is outside the lock-on circle and z = -30 is behind the camera, so
        // neither is targeted; a turret at hp 0 also leaves enemy_list.
        Move("Drone", new Vector3(100, 3, 40));
        Move("Turret", new Vector3(0, 1, -30));
        Run(0.04f);
        Assert.Null(Aim.target_object);
        var turret = Find("Turret");
        Turret.hp = 0;
        Run(0.04f);
        Assert.DoesNotContain(turret, Aim.enemy_list);
    }

    [Fact]
    public void Missile_lock_on_marks_every_enemy_and_boss_part_in_sight_at_once()
    {
        Load("stage01");
        // With Alpha1 held, the drone and the boss parts in view add up to 10 lock-ons, each drawn
        // with its own Lock marker.
        Move("Boss02", new Vector3(0, 3.5f, 60));
        Move("Drone", new Vector3(3, 4, 40));
        Input.Press(KeyCode.Alpha1);
        Run(0.1f);
        Assert.Equal(10, Aim.lockon_objects.Count);
        Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Lock marker")));
    }

    [Fact]
    public void Lock_ons_past_the_last_marker_are_kept_but_not_drawn()
    {
        // After Build the marker list is cut to four; all ten lock-ons are kept, but only four
        // markers are drawn.
        Build("stage01");
        Aim.markers.RemoveRange(4, Aim.markers.Count - 4);
        Move("Boss02", new Vector3(0, 3.5f, 60));
        Input.Press(KeyCode.Alpha1);
        Run(0.1f);
        Assert.Equal(10, Aim.lockon_objects.Count);
        Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Lock marker")));
    }

    [Fact]
    public void Bullets_hit_a_one_unit_box_from_any_horizontal_direction()
    {
        Load("tutorial");
        var box = Find("Box 2").transform;
        box.position = new Vector3(10, 0.5f, 10);
        box.GetComponent<Enemy_common>().hp = 1000;
        for (int angle = 0; angle < 360; angle += 45)
        {
            // Eight bullets come from every 45 degrees at 5 + angle / 24 units, from 5 at 0
            // degrees to about 18.1 at 315; each must hit for 50, leaving 1000 - 8 × 50 = 600.
            Spawn(Get<Gun01>("machinegun").bullet_prefab, box.position + Quaternion.Euler(0, angle, 0) * Vector3.forward * (5 + angle / 24f), box.position);
            Run(0.3f);
        }
        Assert.Equal(600, box.GetComponent<Enemy_common>().hp);
    }

    [Fact]
    public void Line_of_sight_is_the_rays_hit_or_a_far_point()
    {
        Load("stage01");
        // With nothing hit the line of sight is a point 100000 units out; a 2-deep wall centred at
        // z = 20 puts the hit on its near face at z = 19.
        Assert.Equal(100000, Vector3.Distance(Camera.main.transform.position, Aim.Line_of_sight()), 0);
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(1, 3.5f, 20);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 2);
        Assert.Equal(19, Aim.Line_of_sight().z, 3);
    }

    [Fact]
    public void Lead_is_velocity_times_distance_plus_a_tenth_over_bullet_speed()
    {
        Load("stage01");
        var shooter = new GameObject("Shooter");
        var target = new GameObject("Target");
        target.transform.position = new Vector3(0, 0, 60);
        var body = target.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(25, 0, 0);
        var lead = shooter.AddComponent<Deviation_shot>();
        lead.Set_parameter(shooter, target, 60);
        Run(0.2f);
        // The expected point starts from the target one 0.02 s step back and adds velocity ×
        // distance × 1.1 / 60: at 60 units and 25 per second that is 27.5 along x.
        var previous = target.transform.position - body.velocity * 0.02f;
        var expected = previous + body.velocity * (Vector3.Distance(Vector3.zero, previous) * 1.1f / 60);
        Assert.True(Vector3.Distance(expected, lead.after_position) < 0.01f);
    }

    [Fact]
    public void Arm_and_right_hand_aim_at_the_target_or_the_line_of_sight()
    {
        Load("stage01");
        Run(0.04f);
        var hand = Find("Right hand").transform;
        // The right hand's up axis points at the turret and a fresh RightHand holder at the origin
        // faces it; with Mouse1 held the hand follows the line of sight instead.
        Assert.True(Vector3.Dot(hand.up, (Find("Turret").transform.position - hand.position).normalized) > 0.999f);
        var holder = new GameObject("Holder").AddComponent<RightHand>();
        Run(0.04f);
        Assert.True(Vector3.Dot(holder.transform.forward, Find("Turret").transform.position.normalized) > 0.999f);
        Input.Press(KeyCode.Mouse1);
        Run(0.04f);
        Assert.True(Vector3.Dot(hand.up, (Aim.Line_of_sight() - hand.position).normalized) > 0.999f);
        // One step of large mouse input turns the view down until the line of sight meets the
        // ground at y = 0, and the hand still aims along it.
        Input.SetAxis("Mouse X", 38);
        Input.SetAxis("Mouse Y", -20);
        Run(0.02f);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);
        Run(0.04f);
        Assert.Equal(0, Aim.Line_of_sight().y, 3);
        Assert.True(Vector3.Dot(hand.up, (Aim.Line_of_sight() - hand.position).normalized) > 0.999f);
    }

    [Fact]
    public void Machinegun_fires_every_interval_while_held()
    {
        Load("stage01");
        Move("Turret", new Vector3(500, 1, 0));
        Move("Drone", new Vector3(-500, 3, 0));
        Input.Press(KeyCode.Mouse0);
        Run(1);
        // With both enemies 500 away, one second of held fire makes exactly 7 bullets.
        Assert.Equal(7, Count("Bullet(Clone)"));
    }

    [Fact]
    public void Guns_hold_fire_while_the_creation_menu_or_the_pause_is_open()
    {
        Load("stage01");
        Move("Turret", new Vector3(500, 1, 0));
        Tap(KeyCode.Q);
        Input.Press(KeyCode.Mouse0);
        Run(0.5f);
        Input.Release(KeyCode.Mouse0);
        Tap(KeyCode.Q);
        Tap(KeyCode.Escape);
        Input.Press(KeyCode.Mouse0);
        Run(0.5f);
        // Mouse0 held for half a second under the creation menu, then again under the pause,
        // spawns no bullet.
        Assert.Equal(0, Count("Bullet(Clone)"));
    }

    [Fact]
    public void Second_gun_fires_every_three_tenths_and_at_once_on_a_new_press()
    {
        Load("stage01");
        var shot = Engine.MakePrefab(new GameObject("Shot"));
        var gun = new GameObject("Gun02");
        new GameObject("muzzle").transform.parent = gun.transform;
        var gun02 = gun.AddComponent<Gun02t>();
        gun02.bullet_prefab = shot;
        gun02.debug_pyramid = new GameObject("Pyramid");
        Input.Press(KeyCode.Mouse0);
        Run(1);
        // Held for one second Gun02t fires 4 shots, at 0, 0.3, 0.6 and 0.9 s, and a fresh press
        // after release fires at once instead of waiting out the interval.
        Assert.Equal(4, Count("Shot(Clone)"));
        Input.Release(KeyCode.Mouse0);
        Run(0.04f);
        Input.Press(KeyCode.Mouse0);
        Run(0.02f);
        Assert.Equal(5, Count("Shot(Clone)"));
    }

    [Fact]
    public void Bullet_hurts_the_enemy_pays_fragments_spawns_effects_and_goes()
    {
        Load("stage01");
        var bullet = Spawn(Get<Gun01>("machinegun").bullet_prefab, new Vector3(0, 1, 26), new Vector3(0, 1, 30));
        Run(0.1f);
        // A machinegun bullet takes 50 of the turret's 1000, pays 10 to both the player and the
        // run total, spawns one hit and one fragments effect, and is destroyed.
        Assert.Equal(950, Turret.hp);
        Assert.Equal(10, Player.amount_fragments);
        Assert.Equal(10, Manager.total_fragments);
        Assert.Equal(1, Count("Hit effect(Clone)"));
        Assert.Equal(1, Count("Fragments effect(Clone)"));
        Assert.True(bullet == null);
    }

    [Fact]
    public void Bullets_skip_dying_enemies_pass_when_piercing_and_stop_on_terrain()
    {
        Load("stage01");
        var dying = new GameObject("Dying");
        dying.transform.position = new Vector3(0, 1, 20);
        dying.AddComponent<BoxCollider>();
        dying.AddComponent<Enemy_common>().dying = true;
        var bullet = Spawn(Get<Gun01>("machinegun").bullet_prefab, new Vector3(0, 1, 16), new Vector3(0, 1, 30));
        Run(0.1f);
        // A dying enemy is passed untouched with no fragments paid and the bullet survives; the
        // weapon at index 1 pierces, taking the turret to 750 and surviving; a bullet aimed at the
        // ground is destroyed.
        Assert.Equal(100, dying.GetComponent<Enemy_common>().hp);
        Assert.Equal(0, Player.amount_fragments);
        Assert.False(bullet == null);
        var piercing = Spawn(Get<Use_Weapon>("Right hand").all_weapons[1].GetComponent<Gun01>().bullet_prefab, new Vector3(0, 1, 26), new Vector3(0, 1, 30));
        Run(0.1f);
        Assert.Equal(750, Turret.hp);
        Assert.False(piercing == null);
        var down = Spawn(Get<Gun01>("machinegun").bullet_prefab, new Vector3(5, 3.9f, 5), new Vector3(5, 0, 7.25f));
        Run(0.1f);
        Assert.True(down == null);
    }

    [Fact]
    public void Grenade_explodes_on_an_enemy_and_the_blast_hurts_what_it_holds_at_first()
    {
        Load("stage01");
        var launcher = Get<Use_Weapon>("Right hand").all_weapons[2].GetComponent<Gun01>();
        Spawn(launcher.bullet_prefab, new Vector3(0, 1, 26), new Vector3(0, 1, 30));
        Run(0.2f);
        // The grenade takes 100 from the turret and pays 20; a drone moved into the explosion
        // afterwards keeps its 100, and the explosion is gone within a second.
        Assert.Equal(900, Turret.hp);
        Assert.Equal(20, Manager.total_fragments);
        Move("Drone", Find("Explosion(Clone)").transform.position);
        Run(0.1f);
        Assert.Equal(100, Get<Enemy_common>("Drone").hp);
        Run(1);
        Assert.Null(Find("Explosion(Clone)"));
    }

    [Fact]
    public void Grenade_explodes_on_terrain_and_the_blast_halves_its_attack_on_the_boss()
    {
        Load("stage01");
        var grenade = Get<Use_Weapon>("Right hand").all_weapons[2].GetComponent<Gun01>().bullet_prefab;
        Spawn(grenade, new Vector3(5, 2, 5), new Vector3(5, 0, 5));
        Run(0.2f);
        Assert.NotNull(Find("Explosion(Clone)"));
        // A blast placed on Boss02 takes 50 from its 20000, half the 100 it took from the turret.
        Object.Instantiate(grenade.GetComponent<Grenade>().explosion_prefab, Find("Boss02").transform.position, Quaternion.identity);
        Run(0.04f);
        Assert.Equal(19950, Get<Boss02>("Boss02").hp);
    }

    [Fact]
    public void Sword_hurts_on_contact_only_in_blade_mode()
    {
        Load("stage01");
        // A turret touching the sword loses 100 and pays 10; with is_blade off, moving it away and
        // back deals nothing.
        Move("Turret", new Vector3(-1, 1, 2.5f));
        Run(0.04f);
        Assert.Equal(900, Turret.hp);
        Assert.Equal(10, Player.amount_fragments);
        Get<Use_Weapon>("Left hand").is_blade = false;
        Move("Turret", new Vector3(50, 1, 0));
        Run(0.04f);
        Move("Turret", new Vector3(-1, 1, 2.5f));
        Run(0.04f);
        Assert.Equal(900, Turret.hp);
    }

    [Fact]
    public void Missiles_lock_on_while_1_is_held_and_fire_one_per_target_on_release()
    {
        Load("stage01");
        Player.amount_fragments = 1000;
        Move("Drone", new Vector3(3, 4, 40));
        Input.Press(KeyCode.Alpha1);
        Run(0.2f);
        // Holding Alpha1 locks the turret and the drone; on release the gauge reads 0.5 and the
        // skill Wait, then one missile per target costs 200 each (1000 to 600).
        Assert.Equal(2, Aim.lockon_objects.Count);
        Input.Release(KeyCode.Alpha1);
        Run(0.02f);
        Assert.Equal(0.5f, Get<Image>("Missile gauge").fillAmount);
        Assert.Equal("Wait", Get<Text>("Missile skill").text);
        Run(0.1f);
        Assert.Equal(600, Player.amount_fragments);
        Assert.Equal(2, Count("Missile(Clone)"));
        Assert.Equal(0, Get<Image>("Missile gauge").fillAmount);
        // The missiles climb above y = 20 first and hit within 3 s more for 70 each: turret 1000
        // to 930, drone 100 to 30.
        Run(0.6f);
        Assert.True(Find("Missile(Clone)").transform.position.y > 20);
        Run(3);
        Assert.Equal(930, Turret.hp);
        Assert.Equal(30, Get<Enemy_common>("Drone").hp);
    }

    [Fact]
    public void Missiles_are_skipped_when_fragments_run_short_and_right_click_cancels()
    {
        Load("stage01");
        Player.amount_fragments = 300;
        Move("Drone", new Vector3(3, 4, 40));
        Input.Press(KeyCode.Alpha1);
        Run(0.2f);
        Input.Release(KeyCode.Alpha1);
        Run(0.2f);
        // With 300 only one of the two missiles is paid for (300 - 200 = 100); a right-click while
        // locking cancels, so release then spends nothing.
        Assert.Equal(1, Count("Missile(Clone)"));
        Assert.Equal(100, Player.amount_fragments);
        Player.amount_fragments = 1000;
        Input.Press(KeyCode.Alpha1);
        Run(0.2f);
        Tap(KeyCode.Mouse1);
        Input.Release(KeyCode.Alpha1);
        Run(0.2f);
        Assert.Equal(1000, Player.amount_fragments);
        // A press landing between physics steps must still enter multi_mode.
        PressBetweenSteps(KeyCode.Alpha1);
        Assert.True(Aim.multi_mode);
    }

    [Fact]
    public void Ring_blades_are_thrown_from_each_offset_in_turn_and_chase_the_nearest_enemy()
    {
        Load("stage01");
        Player.amount_fragments = 1000;
        Tap(KeyCode.Alpha2);
        var ring = Find("Ring blade(Clone)");
        // The first throw starts at Ring offset 0 and costs 100; an immediate second tap is
        // refused and free, and after 0.8 s the next throw costs 100 from Ring offset 1.
        Assert.True(Vector3.Distance(Find("Ring offset 0").transform.position, ring.transform.position) < 0.5f);
        Assert.Equal(900, Player.amount_fragments);
        Tap(KeyCode.Alpha2);
        Assert.Equal(900, Player.amount_fragments);
        Run(0.8f);
        float before = Player.amount_fragments;
        Tap(KeyCode.Alpha2);
        Assert.Equal(before - 100, Player.amount_fragments);
        var second = Object.FindObjectsOfType<Ring_brade>().Single(r => r.gameObject != ring).transform;
        Assert.True(Vector3.Distance(Find("Ring offset 1").transform.position, second.position) < 0.5f);
        Run(1);
        // Both blades reach the turret for 100 each (1000 to 800), and the first is gone within 3
        // s of its throw.
        Assert.Equal(800, Turret.hp);
        Run(1.2f);
        Assert.True(ring == null);
    }

    [Fact]
    public void Ring_blade_needs_more_than_100_fragments_and_takes_a_press_between_steps()
    {
        Load("stage01");
        // Exactly 100 is not enough; 101 is, even with the press between physics steps.
        Player.amount_fragments = 100;
        Tap(KeyCode.Alpha2);
        Assert.Equal(0, Count("Ring blade(Clone)"));
        Player.amount_fragments = 101;
        PressBetweenSteps(KeyCode.Alpha2);
        Assert.Equal(1, Count("Ring blade(Clone)"));
    }

    [Fact]
    public void Mega_blade_rises_on_the_floor_two_ahead_sized_by_height_at_full_speed_and_hurts_while_rising()
    {
        Load("stage01");
        // With gravity off the player hovers at y = 35, and the blade comes out at scale 17.5,
        // half that height, on the floor (y = 0) at z = 2, two ahead.
        Get<Rigidbody>("Player").useGravity = false;
        Move("Player", new Vector3(0, 35, 0));
        Get<Use_Weapon>("Left hand").is_blade = false;
        Player.amount_fragments = 2500;
        Move("Turret", new Vector3(0.5f, 1, 2.5f));
        Tap(KeyCode.Alpha3);
        var blade = Find("Megablade(Clone)").transform;
        Assert.Equal(17.5f, blade.localScale.x, 3);
        Assert.Equal(2, blade.position.z, 3);
        Assert.Equal(0, blade.position.y, 3);
        var start = blade.position;
        Move("Drone", start + blade.forward * 15);
        Run(0.02f);
        // It rises 1000 per second, 20 units in one step, taking the turret to 500 and fragments
        // from 2500 to 1530, while the drone 15 along its forward stays at 100.
        Assert.Equal(1000 * 0.02f, Vector3.Distance(start, blade.position), 3);
        Assert.Equal(500, Turret.hp);
        Assert.Equal(100, Get<Enemy_common>("Drone").hp);
        Assert.Equal(1530, Player.amount_fragments);
        Run(0.2f);
        // After 0.2 s more the bottom rests 0 to 2 above the floor, and a drone moved into the
        // blade is no longer hurt.
        Assert.InRange(blade.Find("bottom").position.y, 0, 2);
        Move("Drone", blade.position);
        Run(0.1f);
        Assert.Equal(100, Get<Enemy_common>("Drone").hp);
    }

    [Fact]
    public void Mega_blade_waits_five_seconds_and_needs_1000_fragments()
    {
        Load("stage01");
        Player.amount_fragments = 2000;
        // The first blade costs 1000; a tap at 4.8 s is refused with fragments unchanged, one at
        // 5.0 s succeeds, and with 0 left no blade comes until 1000 is restored.
        Tap(KeyCode.Alpha3);
        Run(4.8f);
        Tap(KeyCode.Alpha3);
        Assert.Equal(1000, Player.amount_fragments);
        Run(0.2f);
        Tap(KeyCode.Alpha3);
        Assert.Equal(2, Count("Megablade(Clone)"));
        Run(5);
        Tap(KeyCode.Alpha3);
        Assert.Equal(2, Count("Megablade(Clone)"));
        Player.amount_fragments = 1000;
        PressBetweenSteps(KeyCode.Alpha3);
        Assert.Equal(3, Count("Megablade(Clone)"));
    }

    [Fact]
    public void Skill_hud_shows_each_cooldown_and_whether_it_is_ready()
    {
        Load("stage01");
        Player.amount_fragments = 2000;
        Tap(KeyCode.Alpha2);
        Tap(KeyCode.Alpha3);
        Run(0.38f);
        // At 0.38 s the ring gauge is half full, so its cooldown is about 0.76 s, and the mega
        // gauge reads 1 - 0.38 / 5 ≈ 0.92.
        Assert.Equal(0.5f, Get<Image>("Ring gauge").fillAmount, 2);
        Assert.Equal(0.92f, Get<Image>("Mega gauge").fillAmount, 2);
        Assert.Equal("Wait", Get<Text>("Ring skill").text);
        Assert.Equal("Wait", Get<Text>("Mega skill").text);
        Assert.Equal("Ready", Get<Text>("Missile skill").text);
        Run(0.5f);
        Assert.Equal("Ready", Get<Text>("Ring skill").text);
        Run(5);
        // A melee after the cooldowns leaves the megablade's shot_time negative and its gauge at
        // 0.
        Tap(KeyCode.E);
        Run(0.1f);
        Assert.True(Get<Use_Megablade>("Megablade launcher").shot_time < 0);
        Assert.Equal(0, Get<Image>("Mega gauge").fillAmount);
    }
}
