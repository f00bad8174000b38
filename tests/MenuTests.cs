/*
 * Checks the menus and bookkeeping around play: the Q creation menu, weapon buying, the pause
 * menu, the fragments HUD, the Manager's run totals and the two scene gates. Tests press keys with
 * Tap and buttons with Click, then read the time scale, cursor state, UI text and components by
 * object name. Time scale and cursor are engine-wide state, so tests check both while a menu is
 * open and after it closes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Creation menu, weapon creation, fragments HUD, pause, run totals, scene triggers.</summary>
public class MenuTests : Stage
{
    static Use_Weapon RightHand => Get<Use_Weapon>("Right hand");

    [Fact]
    public void Creation_menu_opens_with_q_slowing_time_and_closes_with_q()
    {
        Load("stage01");
        Tap(KeyCode.Q);
        Assert.NotNull(Find("Creation menu"));
        // The fixed step scales with time: 0.1 × 0.02 = 0.002, back to 0.02 on close.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Equal(0.002f, Time.fixedDeltaTime, 5);
        Assert.False(Get<Creation_Menu_UI>("Manager").enable_use_weapon);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Tap(KeyCode.Q);
        Assert.Null(Find("Creation menu"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void Creation_menu_stays_shut_after_game_over_or_while_paused()
    {
        Load("stage01");
        // Q while paused, and Q after gameover is set, both leave the menu shut; Cancel closes the
        // pause between the two checks.
        Tap(KeyCode.Escape);
        Tap(KeyCode.Q);
        Assert.Null(Find("Creation menu"));
        Click("Cancel");
        Player.gameover = true;
        Tap(KeyCode.Q);
        Assert.Null(Find("Creation menu"));
    }

    [Fact]
    public void Picked_weapon_is_bought_with_fragments_equipped_and_shown()
    {
        Load("stage01");
        Player.amount_fragments = 300;
        Tap(KeyCode.Q);
        // The Create label reads "Crected" for the weapon already held and "Creation(cost)" for
        // one not bought; changing the dropdown alone does not switch weapons.
        Assert.Equal("Crected", Get<Text>("Create").text);
        Get<Dropdown>("Weapons").value = 1;
        Assert.Equal("Creation(300)", Get<Text>("Create").text);
        Assert.Equal("machinegun", RightHand.selected_weapon.name);
        // Buying the sniper rifle spends exactly its 300 and swaps both the right hand's weapon
        // and the panel; picking the machinegun back later costs nothing.
        Click("Create");
        Assert.Equal(0, Player.amount_fragments);
        Assert.Equal("sniperrifle", RightHand.selected_weapon.name);
        Assert.Null(Find("machinegun"));
        Assert.Equal("Crected", Get<Text>("Create").text);
        Assert.NotNull(Find("Sniperrifle panel"));
        Assert.Null(Find("Machinegun panel"));
        Get<Dropdown>("Weapons").value = 0;
        Assert.Equal("machinegun", RightHand.selected_weapon.name);
        Assert.Equal(0, Player.amount_fragments);
    }

    [Fact]
    public void Weapon_is_not_bought_with_too_few_fragments_and_a_pick_past_the_list_takes_the_last()
    {
        Load("stage01");
        Player.amount_fragments = 499;
        Tap(KeyCode.Q);
        // Value 3 lies past the list and takes the last weapon, whose cost of 500 is shown; with
        // 499 Create leaves fragments and weapon unchanged.
        Get<Dropdown>("Weapons").value = 3;
        Click("Create");
        Assert.Equal(499, Player.amount_fragments);
        Assert.Equal("machinegun", RightHand.selected_weapon.name);
        Assert.Equal("Creation(500)", Get<Text>("Create").text);
    }

    [Fact]
    public void Fragments_hud_shows_them_rounded_down()
    {
        Load("stage01");
        // 123.7 is shown as "123" after one frame, so the fraction is dropped rather than rounded.
        Player.amount_fragments = 123.7f;
        Engine.Frame(0.02f);
        Assert.Equal("123", Get<Text>("Fragments").text);
    }

    [Fact]
    public void Pause_stops_time_frees_the_cursor_and_cancel_restores_it()
    {
        Load("stage01");
        Tap(KeyCode.Escape);
        Assert.NotNull(Find("Pause menu"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<Manager>("Manager").enable_move);
        Assert.True(Cursor.visible);
        // Cancel takes a frame to restore the time scale and enable_move and to relock the cursor.
        Click("Cancel");
        Engine.Frame(0.02f);
        Assert.Null(Find("Pause menu"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<Manager>("Manager").enable_move);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Tap(KeyCode.Escape);
        Click("Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Escape_again_restores_the_time_scale_the_pause_found()
    {
        Load("stage01");
        // The pause keeps the 0.1 of the open creation menu: a second Escape returns to 0.1 with
        // the cursor still free, not to 1.
        Tap(KeyCode.Q);
        Tap(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Tap(KeyCode.Escape);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Null(Find("Pause menu"));
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void Manager_counts_time_fragments_and_damage_until_measure_is_off()
    {
        Load("stage01");
        Run(1);
        // total_time reads 1.02 after Run(1) and stays there once stop_count is set, while the 100
        // damage taken before it stays counted.
        Assert.Equal(1.02f, Manager.total_time, 3);
        Player.Hit_enemy_bullet(100);
        Get<Manager>("Manager").stop_count = true;
        Run(1);
        Assert.Equal(1.02f, Manager.total_time, 3);
        Assert.Equal(100, Manager.total_damege);
        Manager.total_fragments = 50;
        // Turning measure off zeroes all three totals within one step, including the fragments set
        // by hand.
        Get<Manager>("Manager").measure = false;
        Run(0.02f);
        Assert.Equal(0, Manager.total_time + Manager.total_fragments + Manager.total_damege);
    }

    [Fact]
    public void Player_walking_into_the_gate_loads_stage01_whose_totals_start_at_zero()
    {
        Load("tutorial");
        // Damage taken in the tutorial does not carry over: stage01 opens with total_damege 0, and
        // total_time counts only the 0.5 to 0.7 s left of the 1.5 s walk.
        Player.Hit_enemy_bullet(100);
        Input.SetAxis("Vertical", 1);
        Run(1.5f);
        Assert.Equal("stage01", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Manager.total_damege);
        Assert.InRange(Manager.total_time, 0.5f, 0.7f);
    }

    [Fact]
    public void Test_gate_loads_test01_for_the_player_only()
    {
        Load("stage01");
        var gate = new GameObject("Test gate");
        gate.transform.position = new Vector3(20, 1, 0);
        gate.AddComponent<BoxCollider>().isTrigger = true;
        gate.AddComponent<go_to_test01>();
        // A collider that is not the player sits in the gate for 0.1 s without changing scene;
        // only the player entering loads test01, within 0.04 s.
        var crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider>();
        crate.transform.position = gate.transform.position;
        Run(0.1f);
        Assert.Equal("stage01", SceneManager.GetActiveScene().name);
        Object.Destroy(crate);
        Find("Player").transform.position = gate.transform.position;
        Run(0.04f);
        Assert.Equal("test01", SceneManager.GetActiveScene().name);
    }
}
