/*
 * Checks the player character in stage01: walking, thrust and boost with their energy costs,
 * regeneration and the emergency lock, the melee lunge, damage through to game over, and the
 * camera stand. Inputs are held with Input.SetAxis and Input.Press or tapped, and results are read
 * from the player's Transform, Rigidbody, animator parameters and HUD. Most figures are rates over
 * a known time, so each expected value carries a tolerance through Near.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, walking, thrust, boost, energy, melee, damage and the camera.</summary>
public class PlayerTests : Stage
{
    /// <summary>
    /// Inclusive check on both sides: with the default tolerance, 0.2 accepts 0.19 to 0.21.
    /// </summary>
    static void Near(float expected, float actual, float tolerance = 0.01f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    [Fact]
    public void Title_button_opens_the_tutorial()
    {
        Load("title");
        Click("Start");
        Engine.Frame(0.02f);
        Assert.Equal("tutorial", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Player_walks_by_speed_and_time_in_its_own_frame_facing_the_camera()
    {
        Load("stage01");
        Input.SetAxis("Horizontal", 1);
        Run(0.5f);
        var player = Find("Player").transform;
        // 4 units in 0.5 s is a walk of 8 per second along x with no drift in z, and the body
        // turns to the camera's forward.
        Near(4, player.position.x, 0.05f);
        Near(0, player.position.z, 0.05f);
        Assert.True(Vector3.Distance(Camera.main.transform.forward, player.forward) < 0.01f);
    }

    [Fact]
    public void Thrust_climbs_and_spends_energy_at_1000_a_second()
    {
        Load("stage01");
        Input.Press(KeyCode.LeftShift);
        Run(0.3f);
        // From 5000, 0.3 s of thrust at 1000 a second leaves 4700.
        Near(4700, Player.amount_energy, 1);
        Assert.True(Find("Player").transform.position.y > 1.5f);
        Run(1);
        // After another second of thrust the rising speed must lie between 0 and 7.5.
        Assert.InRange(Get<Rigidbody>("Player").velocity.y, 0, 7.5f);
    }

    [Fact]
    public void Boost_pushes_tilts_and_costs_500_then_stops_after_a_fifth_of_a_second()
    {
        Load("stage01");
        Input.SetAxis("Horizontal", 1);
        Tap(KeyCode.Space);
        var body = Get<Rigidbody>("Player");
        // One Space tap with Horizontal held gives about 60 along x, costs 500 (5000 to 4500) and
        // tilts the body to 330 degrees on z, that is -30.
        Near(60, body.velocity.x, 0.5f);
        Near(4500, Player.amount_energy);
        Near(330, Find("Player").transform.eulerAngles.z, 0.5f);
        Assert.True(Player.animator.GetBool("is_boost"));
        // By 0.22 s the push is over, x velocity is exactly 0 and is_boost is off.
        Run(0.22f);
        Assert.Equal(0, body.velocity.x);
        Assert.False(Player.animator.GetBool("is_boost"));
        // A press landing between physics steps must still start a boost.
        PressBetweenSteps(KeyCode.Space);
        Assert.True(Player.animator.GetBool("is_boost"));
    }

    [Fact]
    public void No_boost_without_a_direction()
    {
        Load("stage01");
        Tap(KeyCode.Space);
        Assert.Equal(5000, Player.amount_energy);
        Assert.Equal(0, Get<Rigidbody>("Player").velocity.x);
    }

    [Fact]
    public void Energy_regenerates_to_max_and_the_hud_shows_it()
    {
        Load("stage01");
        Player.amount_energy = 2000;
        Run(1);
        // Regeneration at 1000 a second takes 2000 to 3000 in one second, shown as "3000" with the
        // gauge at 0.15; three seconds later energy stops at 5000.
        Near(3000, Player.amount_energy, 1);
        Assert.Equal("3000", Get<Text>("Energy").text);
        Near(0.15f, Get<Image>("Energy gauge").fillAmount);
        Run(3);
        Assert.Equal(5000, Player.amount_energy);
    }

    [Fact]
    public void Empty_energy_locks_its_use_for_five_seconds_and_turns_the_hud_red()
    {
        Load("stage01");
        Player.amount_energy = 0;
        Run(0.1f);
        // Zero energy sets is_emergency_charge, turns text and gauge red, and with Horizontal and
        // LeftShift held a Space tap neither boosts nor lifts the player off y = 1.
        Assert.True(Player.is_emergency_charge);
        Assert.Equal(Color.red, Get<Text>("Energy").color);
        Assert.Equal(Get<EnergyUI>("Energy").m_red, Get<Image>("Energy gauge").color);
        Input.SetAxis("Horizontal", 1);
        Input.Press(KeyCode.LeftShift);
        Tap(KeyCode.Space);
        Run(1);
        Near(1, Find("Player").transform.position.y);
        Assert.False(Player.animator.GetBool("is_boost"));
        Input.Release(KeyCode.LeftShift);
        // The lock lasts five seconds: still on at 4.9 s (0.1 + 1 + 3.8), off at 5.1 s with the
        // text white again.
        Run(3.8f);
        Assert.True(Player.is_emergency_charge);
        Run(0.2f);
        Assert.False(Player.is_emergency_charge);
        Assert.Equal(Color.white, Get<Text>("Energy").color);
    }

    [Fact]
    public void Melee_lunges_into_the_attack_state_without_walking_or_shooting_then_returns_after_half_a_second()
    {
        Load("stage01");
        Tap(KeyCode.E);
        var player = Find("Player").transform;
        // The E tap enters the Attack state at once, costs 500 and lunges at about 36 along z.
        Assert.True(Player.animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"));
        Near(4500, Player.amount_energy);
        Near(36, Get<Rigidbody>("Player").velocity.z, 0.5f);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Mouse X", 2);
        Input.Press(KeyCode.Mouse0);
        Run(0.02f);
        // For the next 0.46 s x must not change despite Horizontal, held Mouse0 fires nothing, and
        // energy stays at 4500 without regenerating.
        float x = player.position.x;
        Run(0.46f);
        Near(x, player.position.x, 0.001f);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Near(4500, Player.amount_energy);
        // About half a second after the tap the Attack state ends at rest; walking then covers
        // about 2.4 in 0.3 s, firing resumes and energy climbs past 4700.
        Run(0.04f);
        Assert.False(Player.animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"));
        Assert.Equal(0, Get<Rigidbody>("Player").velocity.magnitude, 3);
        Input.SetAxis("Mouse X", 0);
        var stopped = player.position;
        Run(0.3f);
        Near(2.4f, Vector3.Distance(stopped, player.position), 0.2f);
        Assert.True(Count("Bullet(Clone)") > 0);
        Assert.True(Vector3.Distance(Camera.main.transform.forward, player.forward) < 0.01f);
        Assert.True(Player.amount_energy > 4700);
        float energy = Player.amount_energy;
        // Holding E across one 0.04 s frame starts another melee, taking energy down by between
        // 480 and 500.
        Input.Press(KeyCode.E);
        Engine.Frame(0.04f);
        Assert.InRange(Player.amount_energy, energy - 500, energy - 480);
    }

    [Fact]
    public void Melee_swipes_with_the_sword_and_swings_any_other_weapon()
    {
        Load("stage01");
        // The animator is kept from running so the triggers set by E can be read: the held sword
        // sets swipe_trigger, and a plain Weapon_Status weapon named fist sets swing_trigger
        // instead.
        Player.animator.enabled = false;
        Tap(KeyCode.E);
        Assert.True(Player.animator.GetBool("swipe_trigger"));
        Player.animator.ResetTrigger("swipe_trigger");
        var fist = new GameObject("fist");
        fist.AddComponent<Weapon_Status>();
        Get<Use_Weapon>("Left hand").selected_weapon = fist;
        Tap(KeyCode.E);
        Assert.True(Player.animator.GetBool("swing_trigger"));
        Assert.False(Player.animator.GetBool("swipe_trigger"));
    }

    [Fact]
    public void Hits_lower_hp_count_damage_and_end_the_game_at_zero()
    {
        Load("stage01");
        // A 1000 hit leaves 4000 of 5000: after a frame the HP text reads "4000" and the gauge
        // 0.2, and total_damege holds 1000.
        Player.Hit_enemy_bullet(1000);
        Assert.Equal(1000, Manager.total_damege);
        Assert.True(Get<ParticleSystem>("Damage effect").particleCount > 0);
        Engine.Frame(0.02f);
        Assert.Equal("4000", Get<Text>("HP").text);
        Near(0.2f, Get<Image>("HP gauge").fillAmount);
        // The 5000 hit takes hp to 0, not -1000, yet total_damege adds the full 5000; game over
        // follows within 1.2 s with the overlay near alpha 0.5 and the cursor free.
        Player.Hit_enemy_bullet(5000);
        Assert.Equal(0, Player.amount_hp);
        Assert.Equal(6000, Manager.total_damege);
        Run(1.2f);
        Assert.True(Player.gameover);
        Near(0.5f, Get<Image>("Gameover").color.a, 0.02f);
        Assert.NotNull(Find("Gameover text"));
        Assert.True(Cursor.visible);
        Click("Title");
        Engine.Frame(0.02f);
        Assert.Equal("title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Game_over_end_button_quits()
    {
        Load("stage01");
        Player.Hit_enemy_bullet(5000);
        Run(0.1f);
        Click("End");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Camera_stand_follows_the_player_and_the_mouse_turns_it()
    {
        Load("stage01");
        Input.SetAxis("Mouse X", 2);
        Input.SetAxis("Mouse Y", 1);
        Run(0.2f);
        var stand = Find("Camera stand").transform;
        var player = Find("Player").transform;
        // The stand sits one unit to the player's right; Mouse X 2 for 0.2 s yaws it to 20
        // degrees, Mouse Y 1 pitches the camera to 350, and Look position stays 10 units along the
        // camera's forward.
        Assert.True(Vector3.Distance(player.position + player.right, stand.position) < 0.01f);
        Near(20, stand.eulerAngles.y, 0.1f);
        Near(350, Camera.main.transform.localEulerAngles.x, 0.1f);
        var look = Camera.main.transform.position + Camera.main.transform.forward * 10;
        Assert.True(Vector3.Distance(look, Find("Look position").transform.position) < 0.01f);
    }

    [Fact]
    public void Camera_does_not_turn_while_the_creation_menu_holds_it()
    {
        Load("stage01");
        // With the creation menu open Mouse X leaves the stand's yaw at 0.
        Tap(KeyCode.Q);
        Input.SetAxis("Mouse X", 2);
        Run(0.2f);
        Near(0, Find("Camera stand").transform.eulerAngles.y, 0.001f);
    }
}
