/*
 * Exercises the stage's hazards as whole scenes. Each test loads or builds a stage through the
 * shared Stage base, advances simulated time with Run, then checks player HP, fragment count,
 * object lifetimes, private fields read through Field, and the camera's lock-on list. Times add up
 * within a test, so each Run duration is chosen to land just before or just after a threshold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Turrets, drones, enemy shots, floors, tutorial boxes and debris.</summary>
public class WorldTests : Stage
{
    /// <summary>
    /// Every test that needs a plain enemy bullet uses the prefab the stage's own turret fires, so
    /// they all test the same shot.
    /// </summary>
    static GameObject EnemyBullet => Get<Enemy_ground>("Turret").bullet_prefab;

    [Fact]
    public void Turret_opens_fires_a_led_shot_every_7_to_13_seconds_and_pays_100_when_dead()
    {
        Load("stage01");
        var turret = Get<Enemy_ground>("Turret");
        Assert.True(turret.GetComponent<Animator>().GetBool("open_trigger"));
        // 6.9 s is just short of the earliest 7 s shot, so HP is still 5000. By 13.9 s a shot must
        // have landed, and it cost exactly 10.
        Run(6.9f);
        Assert.Equal(5000, Player.amount_hp);
        Run(7);
        Assert.Equal(4990, Player.amount_hp);
        turret.GetComponent<Enemy_common>().hp = 0;
        // Zero HP is enough to kill the turret. A 0.06 s run gives the death check time to remove
        // it and pay its 100 fragments.
        Run(0.06f);
        Assert.True(turret == null);
        Assert.Equal(100, Player.amount_fragments);
    }

    /// <summary>
    /// At z = 60 a level 1 turret does no damage in 14 s, so it is out of range. Levels 2 and 3
    /// take 20 and 30 off the 5000, so level raises both reach and damage.
    /// </summary>
    [Theory]
    [InlineData(1, 5000)]
    [InlineData(2, 4980)]
    [InlineData(3, 4970)]
    public void Turret_level_sets_attack_and_range(int level, float hp)
    {
        Build("stage01");
        var turret = Find("Turret");
        turret.GetComponent<Enemy_ground>().level = level;
        turret.transform.position = new Vector3(0, 1, 60);
        Run(14);
        Assert.Equal(hp, Player.amount_hp);
    }

    [Fact]
    public void Turret_opens_only_once_it_has_settled_upright()
    {
        Build("stage01");
        // A 10 degree roll blocks firing at 0.1 s. By 0.6 s the turret has righted itself to z = 0
        // and can_shot is set.
        Find("Turret").transform.eulerAngles = new Vector3(0, 0, 10);
        Run(0.1f);
        Assert.False((bool)Field(Get<Enemy_ground>("Turret"), "can_shot"));
        Run(0.5f);
        Assert.True((bool)Field(Get<Enemy_ground>("Turret"), "can_shot"));
        Assert.Equal(0, Find("Turret").transform.eulerAngles.z);
        // 355 degrees is 5 degrees the other way. A tank at that angle still counts as upright
        // within 0.5 s, so the angle check handles the wrap past zero.
        var rolled = Object.Instantiate(Get<Boss02>("Boss02").tank_prefab, new Vector3(0, 1, 20), Quaternion.Euler(0, 0, 355));
        Run(0.5f);
        Assert.True((bool)Field(rolled.GetComponent<Enemy_ground>(), "can_shot"));
    }

    [Fact]
    public void Drone_awakens_upright_holds_near_the_player_and_fires_bursts_from_alternate_muzzles()
    {
        Load("stage01");
        var drone = Get<Enemy_flying>("Drone");
        Assert.True((bool)Field(drone, "awaken"));
        Assert.False(drone.GetComponent<Rigidbody>().useGravity);
        Run(3);
        // After 3 s the drone hovers within half a unit of y = 5.
        Assert.InRange(drone.transform.position.y, 4.5f, 5.5f);
        drone.transform.position = new Vector3(0, 5, 20);
        Run(0.02f);
        // The first shot, 0.02 s after the move, comes from the right muzzle. The nearest shot 0.2
        // s later comes from the left, so the muzzles take turns.
        var first = Object.FindObjectsOfType<Bullet_E>().Single().transform.position;
        Assert.True(Vector3.Distance(first, drone.r_muzzle.transform.position) < Vector3.Distance(first, drone.L_muzzle.transform.position));
        Run(0.2f);
        var second = Object.FindObjectsOfType<Bullet_E>().OrderBy(b => Vector3.Distance(b.transform.position, drone.transform.position)).First().transform.position;
        Assert.True(Vector3.Distance(second, drone.L_muzzle.transform.position) < Vector3.Distance(second, drone.r_muzzle.transform.position));
        Run(3);
        // By about 3.2 s the bursts have cost exactly 100 HP. Five more seconds with no further
        // loss shows that a pause follows the burst.
        Assert.Equal(4900, Player.amount_hp);
        Run(5);
        Assert.Equal(4900, Player.amount_hp);
        drone.GetComponent<Enemy_common>().hp = 0;
        Run(0.06f);
        Assert.True(drone == null);
        Assert.Equal(50, Player.amount_fragments);
        // The drone prefab spawned 15 degrees off level is awake within 0.1 s.
        var rolled = Object.Instantiate(Get<Boss02>("Boss02").drone_prefab, new Vector3(0, 5, 40), Quaternion.Euler(0, 0, 345));
        Run(0.1f);
        Assert.True((bool)Field(rolled.GetComponent<Enemy_flying>(), "awaken"));
    }

    [Fact]
    public void Drone_climbs_to_within_four_of_a_high_player_and_stays_upright_once_it_is_out_of_range()
    {
        Load("stage01");
        // Player gravity is off, so the set heights hold. The player at y = 20 leaves the drone
        // between 16 and 20, within four below it.
        Get<Rigidbody>("Player").useGravity = false;
        var drone = Find("Drone").transform;
        Find("Player").transform.position = new Vector3(0, 20, 30);
        Run(8);
        Assert.InRange(drone.position.y, 16, 20);
        Find("Player").transform.position = new Vector3(0, 200, 30);
        Run(5);
        // Once the player is at y = 200, the drone's z angle stays at 0 within a degree and it
        // stays above 24.
        Assert.Equal(0, drone.eulerAngles.z, 1);
        Assert.True(drone.position.y > 24);
    }

    [Fact]
    public void Each_enemy_shot_hurts_the_player_by_its_attack_and_goes()
    {
        Load("stage01");
        var boss = Get<Boss02>("Boss02");
        var bullet = Spawn(EnemyBullet, new Vector3(0, 1, 10), Vector3.up);
        // The bullet's attack is set to 10. The total damage of 90 means the two lasers and the
        // missile deal 80 between them. HP ends at 5000 - 90 = 4910.
        bullet.GetComponent<Bullet_E>().Set_attack_power(10);
        var shots = new[] { bullet, Spawn(boss.laser_prefab, new Vector3(5, 1, 0), Vector3.up), Spawn(boss.laser03_prefab, new Vector3(-10, 1, 0), Vector3.up), Spawn(boss.missile_prefab, new Vector3(0, 1, -5), Vector3.up) };
        Run(1.5f);
        Assert.Equal(4910, Player.amount_hp);
        Assert.Equal(90, Manager.total_damege);
        Assert.All(shots, s => Assert.True(s == null));
    }

    [Fact]
    public void Terrain_stops_enemy_shots()
    {
        Load("stage01");
        var boss = Get<Boss02>("Boss02");
        // Both shots start at y = 2 and aim straight down at ground far from the player, so ground
        // contact must remove them while HP stays 5000.
        var bullet = Spawn(EnemyBullet, new Vector3(10, 2, 10), new Vector3(10, 0, 10));
        var missile = Spawn(boss.missile_prefab, new Vector3(-10, 2, 10), new Vector3(-10, 0, 10));
        Run(0.5f);
        Assert.True(bullet == null);
        Assert.True(missile == null);
        Assert.Equal(5000, Player.amount_hp);
    }

    [Fact]
    public void Enemy_shots_expire_after_their_life_times()
    {
        Load("stage01");
        var boss = Get<Boss02>("Boss02");
        // The shots are far behind the player and fly away from it, so only their life times can
        // end them. The runs add up to 4.9/5.1 s for the bullet, 5.9/6.1 s for the laser and
        // 9.9/10.1 s for laser03.
        var bullet = Spawn(EnemyBullet, new Vector3(0, 5, -20), new Vector3(0, 5, -100));
        var laser = Spawn(boss.laser_prefab, new Vector3(0, 5, -200), new Vector3(0, 5, -300));
        var laser03 = Spawn(boss.laser03_prefab, new Vector3(0, 5, -400), new Vector3(0, 5, -500));
        Run(4.9f);
        Assert.False(bullet == null);
        Run(0.2f);
        Assert.True(bullet == null);
        Run(0.8f);
        Assert.False(laser == null);
        Run(0.2f);
        Assert.True(laser == null);
        Run(3.8f);
        Assert.False(laser03 == null);
        Run(0.2f);
        Assert.True(laser03 == null);
    }

    [Fact]
    public void Enemy_missile_homes_only_between_duration_and_locktime_then_bursts()
    {
        Load("stage01");
        var missile = Spawn(Get<Boss02>("Boss02").missile_prefab, new Vector3(0, 50, -300), new Vector3(100, 50, -300)).transform;
        Run(9.9f);
        // The missile flies straight along +x for the first 9.9 s, and it has turned by 11.9 s.
        Assert.Equal(1, missile.forward.x, 3);
        Run(2);
        Assert.True(missile.forward.x < 0.9f);
        Run(3.2f);
        // By 15.1 s homing has stopped: its heading two seconds later is unchanged. By 20.1 s it
        // has burst, leaving one hit effect.
        var locked = missile.forward;
        Run(2);
        Assert.True(Vector3.Distance(locked, missile.forward) < 1e-4f);
        Run(3);
        Assert.True(missile == null);
        Assert.Equal(1, Count("Hit effect(Clone)"));
    }

    [Fact]
    public void Enemy_missile_shot_down_leaves_the_lock_on_list()
    {
        Load("stage01");
        var missile = Spawn(Get<Boss02>("Boss02").missile_prefab, new Vector3(0, 50, 100), new Vector3(0, 50, 200));
        Run(0.04f);
        // The missile joins the camera's lock-on list within 0.04 s and leaves it when it dies.
        Assert.Contains(missile, Get<Camera_aim>("Main Camera").enemy_list);
        missile.GetComponent<Enemy_common>().hp = 0;
        Run(0.06f);
        Assert.True(missile == null);
        Assert.DoesNotContain(missile, Get<Camera_aim>("Main Camera").enemy_list);
    }

    [Fact]
    public void Cleared_floor_starts_the_next_floors_enemies_and_removes_itself()
    {
        Load("stage01");
        // Killing only the turret leaves Turret 2 inactive. Once the drone also dies, Floor 1
        // counts as cleared, starts Turret 2 and removes itself.
        Object.Destroy(Find("Turret"));
        Run(0.06f);
        Assert.Null(Find("Turret 2"));
        Object.Destroy(Find("Drone"));
        Run(0.06f);
        Assert.NotNull(Find("Turret 2"));
        Assert.Null(Find("Floor 1"));
    }

    [Fact]
    public void Floor_not_started_stays_when_its_enemies_are_gone()
    {
        Load("stage01");
        var floor = Find("Floor 2");
        // Floor 2 has not started, so emptying its enemy list does not remove it.
        Object.Destroy(floor.GetComponent<Destroy_floor>().enemies[0]);
        Run(0.06f);
        Assert.False(floor == null);
    }

    [Fact]
    public void Broken_boxes_leave_effects_and_six_new_boxes_drop_one_by_one()
    {
        Load("tutorial");
        // Three boxes die and leave three hit effects, and none stays locked on. By 1.26 s the
        // effects are gone and three enemies exist. Six exist by 4.26 s.
        foreach (var box in GameObject.FindGameObjectsWithTag("Enemy")) box.GetComponent<Enemy_common>().hp = 0;
        Run(0.06f);
        Assert.Equal(3, Count("Hit effect(Clone)"));
        Assert.DoesNotContain(Get<Camera_aim>("Main Camera").enemy_list, e => e.name.StartsWith("Box "));
        Run(1.2f);
        Assert.Equal(0, Count("Hit effect(Clone)"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Run(3);
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void Debris_and_effects_go_in_time_and_spin_turns_at_its_speed()
    {
        Load("stage01");
        // The machine gun bullet's fragments prefab is used as debris. It lasts past 1.9 s and is
        // gone by 2.1 s.
        var fragments = Spawn(Get<Gun01>("machinegun").bullet_prefab.GetComponent<Bullet>().fragments_prefab, Vector3.zero, Vector3.forward);
        var silent = new GameObject("Silent");
        // A hit effect whose particles never play outlives the same 2.1 s.
        silent.AddComponent<ParticleSystem>().playOnAwake = false;
        silent.AddComponent<Effect_Hit>();
        var spinner = new GameObject("Spinner").AddComponent<spin>();
        spinner.speed = 90;
        Run(1.9f);
        Assert.False(fragments == null);
        // 90 degrees per second for 1.9 s gives 171 degrees of y rotation.
        Assert.Equal(171, spinner.transform.eulerAngles.y, 1);
        Run(0.2f);
        Assert.True(fragments == null);
        Assert.False(silent == null);
    }
}
