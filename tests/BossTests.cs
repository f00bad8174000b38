/*
 * Exercises the two bosses of stage01 and what follows their defeat: Boss01 is assembled by hand
 * with three gunbits, while Boss02 comes from the loaded stage through the Boss property. Each
 * test sets state directly on components (hp, flags, or fields through Field and SetField),
 * advances the simulation with Run, then checks the scene by object names, mostly clone names
 * ending in "(Clone)". Boss01's choices rest on Random, so its tests reseed before each step to
 * know the draw in advance. The last test builds an ExampleWheelController on a bare object and
 * reads the shader value it writes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Boss01, Boss02, breakable parts, stage clear and the example wheel.</summary>
public class BossTests : Stage
{
    /// <summary>
    /// Evaluated on every access rather than cached, so each test reaches the Boss02 found after
    /// its own Load.
    /// </summary>
    static Boss02 Boss => Get<Boss02>("Boss02");

    /// <summary>A Boss01 with three gunbits on the stage, its draws repeatable.</summary>
    static Boss01 Boss01(out GameObject[] gunbits)
    {
        Load("stage01");
        var boss = new GameObject("Boss01");
        boss.transform.position = new Vector3(0, 5, 20);
        boss.AddComponent<Animator>();
        var boss_sc = boss.AddComponent<Boss01>();
        // Naming the prefab lets its instances be counted as "Gunbit shot(Clone)".
        boss_sc.bullet_prefab = Engine.MakePrefab(new GameObject("Gunbit shot"));
        gunbits = Enumerable.Range(0, 3).Select(i => new GameObject("Gunbit " + i)).ToArray();
        foreach (var (gunbit, i) in gunbits.Select((g, i) => (g, i)))
        {
            // For i = 0, 1 and 2 this puts the gunbits at x = -4, 0 and 4, side by side at y = 8
            // and at the boss's depth z = 20.
            gunbit.transform.position = new Vector3(4 * i - 4, 8, 20);
            gunbit.AddComponent<Enemy_common>();
            gunbit.AddComponent<Gunbit>().boss_object = boss;
        }
        // Seeding after every component is added makes the first draw the same in every test that
        // uses this helper.
        Random.InitState(3);
        return boss_sc;
    }

    /// <summary>
    /// A shot counts as aimed when its forward direction and the unit vector toward the player have
    /// a dot product above 0.999, a difference of under about 2.6 degrees.
    /// </summary>
    static bool AimsAtPlayer(Transform shot) =>
        Vector3.Dot(shot.forward, (Find("Player").transform.position - shot.position).normalized) > 0.999f;

    [Fact]
    public void Boss01_tackles_exactly_when_its_draw_is_above_the_gunbit_threshold_else_fires_each_gunbit_a_second_apart()
    {
        var boss = Boss01(out var gunbits);
        var animator = boss.GetComponent<Animator>();
        int tackles = 0;
        // Each pass reads the first draw of a new seed to predict the choice, then reseeds so the
        // boss consumes that same draw; above 0.3 it must tackle and keep can_decision, otherwise
        // it fires, clears can_decision and ends the loop.
        for (int seed = 0; boss.can_decision; seed++)
        {
            Random.InitState(seed);
            bool tackle = Random.value > 0.3f;
            Random.InitState(seed);
            // Clearing the trigger each pass makes the check see only this step's decision, not an
            // earlier tackle.
            animator.ResetTrigger("tackle_trigger");
            Run(0.02f);
            Assert.Equal(tackle, animator.GetBool("tackle_trigger"));
            Assert.Equal(tackle, boss.can_decision);
            if (tackle) tackles++;
        }
        Assert.True(tackles > 0);
        Assert.Equal(3, boss.gunbit_objects.Count);
        // Once firing starts, the nth shot appears on gunbit n aimed at the player, no further
        // shot comes within 0.96 s, the next arrives by 1.0 s, and can_decision returns only after
        // the third.
        for (int n = 0; n < 3; n++)
        {
            var shots = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Gunbit shot(Clone)").ToArray();
            Assert.Equal(n + 1, shots.Length);
            Assert.Equal(gunbits[n].transform.position, shots[n].position);
            Assert.True(AimsAtPlayer(shots[n]));
            Assert.False(boss.can_decision);
            Run(0.96f);
            Assert.Equal(n + 1, Count("Gunbit shot(Clone)"));
            Run(0.04f);
        }
        Assert.True(boss.can_decision);
    }

    [Fact]
    public void Boss01_decides_nothing_during_a_tackle_and_dead_gunbits_leave_its_list()
    {
        var boss = Boss01(out var gunbits);
        // Sending StartTackle puts the boss in its tackle directly; for the next second it must
        // neither tackle again nor fire.
        boss.gameObject.SendMessage("StartTackle");
        var animator = boss.GetComponent<Animator>();
        animator.ResetTrigger("tackle_trigger");
        Run(1);
        Assert.False(animator.GetBool("tackle_trigger"));
        Assert.Equal(0, Count("Gunbit shot(Clone)"));
        // Zero hp on the middle gunbit must take it out of gunbit_objects within 0.04 s.
        gunbits[1].GetComponent<Enemy_common>().hp = 0;
        Run(0.04f);
        Assert.DoesNotContain(gunbits[1], boss.gunbit_objects);
        boss.gameObject.SendMessage("EndTackle");
        Run(1);
        // After EndTackle either kind of decision is accepted, since this draw is not predicted.
        Assert.True(animator.GetBool("tackle_trigger") || Count("Gunbit shot(Clone)") > 0);
    }

    [Fact]
    public void Boss02_repairs_below_half_then_dies_into_the_stage_clear_and_the_result()
    {
        Load("stage01");
        // Pod 0 is weakened first so the repair can be seen restoring it to 500.
        Get<Enemy_common>("Pod 0").hp = 100;
        // 9000 of 20000 is below half, and within 0.04 s the boss must show a barrier, shade 1,
        // restored pods and the HP slider at 9000 / 20000 = 0.45.
        Boss.hp = 9000;
        Run(0.04f);
        Assert.NotNull(Find("Barrier"));
        Assert.Equal(1, Boss.m_material.GetFloat("_Shade"));
        Assert.Equal(500, Get<Enemy_common>("Pod 0").hp);
        Assert.Equal(9000 / 20000f, Get<Slider>("Boss HP").value, 2);
        // The hp climbs during the repair: 14000 to 15000 after about 5 s, choose_attack true by
        // 9.8 s, and about 20000 with the barrier gone by 10.5 s.
        Run(5);
        Assert.InRange(Boss.hp, 14000, 15000);
        Run(4.8f);
        Assert.True((bool)Field(Boss, "choose_attack"));
        Run(0.7f);
        Assert.Null(Find("Barrier"));
        Assert.InRange(Boss.hp, 19900, 20100);
        // Death is checked only after the repair has been used; in the next test a first fatal hit
        // starts the repair instead.
        Boss.hp = 0;
        Run(0.04f);
        Assert.True(Boss.is_dead);
        // No script throws up to the boss's death. After it, shots the boss still fires find no
        // Camera_aim on the dead camera, as in the engine.
        Assert.Equal(0, Engine.errors);
        errors_allowed = true;
        Assert.Null(Find("Main Camera"));
        Assert.NotNull(Find("Dead camera"));
        Assert.NotNull(Find("Dead effect 1"));
        Assert.Equal(2, Boss.m_material.GetFloat("_Shade"));
        Assert.True(Get<Manager>("Manager").stop_count);
        // The second dead effect must appear between 4.9 and 5.1 s of further running, whiteout is
        // set by then, and the result scene is active a second later.
        Run(4.9f);
        Assert.Null(Find("Dead effect 2"));
        Run(0.2f);
        Assert.NotNull(Find("Dead effect 2"));
        Assert.True(Get<stage_clear>("Manager").whiteout);
        Run(1);
        Assert.Equal("result", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Boss02_repairs_once_even_from_a_single_fatal_hit_and_then_moves_faster()
    {
        Load("stage01");
        var boss = Find("Boss02").transform;
        var before = boss.position;
        Run(0.02f);
        // 0.2 units per 0.02 s step is 10 units a second before the repair; 0.28 per step after it
        // is 14 a second.
        Assert.Equal(0.2f, Vector3.Distance(before, boss.position), 3);
        // A hit straight to zero while the repair is unused must not kill; it starts the repair
        // and raises the barrier.
        Boss.hp = 0;
        Run(0.04f);
        Assert.False(Boss.is_dead);
        Assert.NotNull(Find("Barrier"));
        Run(10.5f);
        // After the repair window a drop to 5000 does not bring the barrier back, so the repair
        // happens once.
        Boss.hp = 5000;
        Run(0.04f);
        Assert.Null(Find("Barrier"));
        before = boss.position;
        Run(0.02f);
        Assert.Equal(0.28f, Vector3.Distance(before, boss.position), 3);
    }

    [Fact]
    public void Boss02_turns_harder_out_of_its_arena_until_it_is_back()
    {
        Load("stage01");
        var boss = Find("Boss02").transform;
        // Facing +x from x = 249 the boss must be out within 0.2 s with rot_speed in [-45, -15],
        // and back within 12 s more with it in [-15, 0].
        boss.position = new Vector3(249, 30, 400);
        boss.rotation = Quaternion.Euler(0, 90, 0);
        Run(0.2f);
        Assert.True(Boss.is_out);
        Assert.InRange(Boss.rot_speed, -45, -15);
        Run(12);
        Assert.False(Boss.is_out);
        Assert.InRange(Boss.rot_speed, -15, 0);
    }

    [Fact]
    public void Boss02_drops_turrets_and_drones_from_its_hatches_when_no_enemy_is_left()
    {
        Load("stage01");
        // With Floor 1 and the stage's two enemies removed, after 20 s every object tagged Enemy
        // must be one of the two dropped kinds.
        Object.Destroy(Find("Floor 1"));
        Object.Destroy(Find("Turret"));
        Object.Destroy(Find("Drone"));
        Run(20);
        var dropped = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.NotEmpty(dropped);
        Assert.All(dropped, d => Assert.Contains(d.name, new[] { "Dropped turret(Clone)", "Dropped drone(Clone)" }));
    }

    [Fact]
    public void Boss02_lasers_fire_from_every_second_tail_and_turn_to_the_repaired_kind()
    {
        Load("stage01");
        // With Boss02 disabled its own updates stop, so only the coroutines started below produce
        // lasers.
        Boss.enabled = false;
        Run(11);
        Boss.StartCoroutine(Boss.laser03());
        var part = Find("Tail part 1").transform.position;
        // laser03 fires its first shot at once within 1.5 units of Tail part 1, and a second one
        // by 0.32 s.
        Assert.Equal(1, Count("Laser 03(Clone)"));
        Assert.True(Vector3.Distance(part, Find("Laser 03(Clone)").transform.position) < 1.5f);
        Run(0.32f);
        Assert.Equal(2, Count("Laser 03(Clone)"));
        // With repaired set through SetField, laser_02 makes the repaired kind.
        SetField(Boss, "repaired", true);
        Boss.StartCoroutine(Boss.laser_02());
        Assert.Equal(1, Count("Repaired laser(Clone)"));
    }

    [Fact]
    public void Boss02_fires_one_round_of_missiles_then_six_after_repair_and_120_seconds()
    {
        Load("stage01");
        int most_before = 0, most_after = 0;
        // Over the first 60 s the most missiles alive together stays between 4 and 8; after hp
        // falls below half and 100 s more pass, more than 16 must be seen at once.
        for (int i = 0; i < 60; i++)
        {
            Run(1);
            most_before = System.Math.Max(most_before, Count("Enemy missile(Clone)"));
        }
        Assert.InRange(most_before, 4, 8);
        Boss.hp = 9000;
        for (int i = 0; i < 100; i++)
        {
            Run(1);
            most_after = System.Math.Max(most_after, Count("Enemy missile(Clone)"));
        }
        Assert.True(most_after > 16);
    }

    [Fact]
    public void Broken_part_hands_bullet_hits_to_the_boss_until_repaired()
    {
        Load("stage01");
        // can_move off keeps the part still, so a bullet aimed at its current position still meets
        // it 0.2 s later.
        Boss.can_move = false;
        var part = Find("Tail part 0");
        var bullet = Get<Gun01>("machinegun").bullet_prefab;
        // A broken part smokes and passes hits on: one machinegun bullet costs the boss 50 (20000
        // to 19950) and pays 10 fragments.
        part.GetComponent<Enemy_common>().hp = 0;
        Run(0.04f);
        Assert.NotNull(Find("Tail part 0 smoke"));
        Spawn(bullet, part.transform.position - Vector3.up * 10, part.transform.position);
        Run(0.2f);
        Assert.Equal(19950, Boss.hp);
        Assert.Equal(10, Player.amount_fragments);
        // After Repair_parts the smoke goes and the part takes the next 50-point hit itself,
        // ending at 450 while the boss stays at 19950.
        part.GetComponent<Breakable_parts>().Repair_parts();
        Run(0.04f);
        Assert.Null(Find("Tail part 0 smoke"));
        Spawn(bullet, part.transform.position - Vector3.up * 10, part.transform.position);
        Run(0.2f);
        Assert.Equal(450, part.GetComponent<Enemy_common>().hp);
        Assert.Equal(19950, Boss.hp);
    }

    [Fact]
    public void Stage_clear_hides_the_hud_stops_the_player_and_fades_to_white_once_whiteout()
    {
        Load("stage01");
        // Marking the boss dead brings the stage clear within 0.1 s: the HUD goes, gameclear is
        // set without game over, and held Mouse0 fires nothing.
        Boss.is_dead = true;
        Run(0.1f);
        Assert.Null(Find("HUD"));
        Assert.True(Player.gameclear);
        Assert.False(Player.animator.GetBool("is_gameover"));
        Input.Press(KeyCode.Mouse0);
        Run(0.5f);
        Assert.Equal(0, Count("Bullet(Clone)"));
        // The whiteout image stays transparent until whiteout is set, then reaches alpha 0.5 after
        // 0.5 s.
        Assert.Equal(0, Get<Image>("Whiteout").color.a);
        Get<stage_clear>("Manager").whiteout = true;
        Run(0.5f);
        Assert.Equal(0.5f, Get<Image>("Whiteout").color.a, 2);
    }

    [Fact]
    public void Wheel_spins_with_the_arrows_and_blurs_by_its_spin()
    {
        var wheel = new GameObject("Wheel");
        wheel.AddComponent<Rigidbody>().useGravity = false;
        var controller = wheel.AddComponent<ExampleWheelController>();
        // With acceleration 50, Up spins the wheel about x to between -8 and -11 rad/s after 0.2
        // s.
        controller.acceleration = 50;
        controller.motionVectorRenderer = wheel.AddComponent<Renderer>();
        controller.motionVectorRenderer.material = new Material(null);
        var id = Shader.PropertyToID("_MotionAmount");
        Input.Press(KeyCode.UpArrow);
        Run(0.2f);
        var spin = wheel.GetComponent<Rigidbody>().angularVelocity.x;
        Assert.InRange(spin, -11, -8);
        // _MotionAmount follows the spin as -spin / 100, so -10 rad/s writes 0.1; it stops at 0.25
        // once the spin passes 25, and holding Down drives it to -0.25.
        Assert.Equal(-spin / 100, controller.motionVectorRenderer.material.GetFloat(id), 4);
        Run(1);
        Assert.Equal(0.25f, controller.motionVectorRenderer.material.GetFloat(id));
        Input.Release(KeyCode.UpArrow);
        Input.Press(KeyCode.DownArrow);
        Run(3);
        Assert.Equal(-0.25f, controller.motionVectorRenderer.material.GetFloat(id));
    }
}
