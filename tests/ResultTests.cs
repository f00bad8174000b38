/*
 * Checks the result scene, which reads the Manager's static totals set before loading: the timed
 * reveal of each total, the grade they add up to, the two buttons, and the MaterialFactory that
 * keeps one material per shader.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ResultTests : Stage
{
    [Fact]
    public void Result_screen_reveals_the_totals_half_a_second_apart_then_the_buttons()
    {
        Manager.total_time = 135;
        Manager.total_fragments = 16000;
        Manager.total_damege = 500;
        Load("result");
        // Each total appears half a second after the one before, the time first at about 0.5 s in
        // minutes and seconds, so 135 becomes "2:15".
        Run(0.46f);
        Assert.Equal("", Get<Text>("Time").text);
        Run(0.06f);
        Assert.Equal("2:15", Get<Text>("Time").text);
        Assert.Equal("", Get<Text>("Fragments result").text);
        Run(0.5f);
        Assert.Equal("16000", Get<Text>("Fragments result").text);
        Run(0.5f);
        Assert.Equal("500", Get<Text>("Damage result").text);
        Run(0.5f);
        // The grade follows at about 2 s; the Menu button appears only after 2.5 s, with the
        // cursor visible and confined.
        Assert.NotEqual("", Get<Text>("Grade").text);
        Assert.Null(Find("Menu"));
        Run(0.5f);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Click("Menu");
        Engine.Frame(0.02f);
        Assert.Equal("title", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(240, 15000, 600, "S")]
    [InlineData(360, 10000, 600, "A")]
    [InlineData(480, 15000, 3000, "B")]
    [InlineData(360, 4999, 3000, "C")]
    [InlineData(480, 5000, 3000, "D")]
    public void Grade_adds_time_fragment_and_damage_scores(float time, float fragments, float damage, string grade)
    {
        Manager.total_time = time;
        Manager.total_fragments = fragments;
        Manager.total_damege = damage;
        Load("result");
        Run(2.5f);
        Assert.Equal(grade, Get<Text>("Grade").text);
    }

    [Fact]
    public void Result_quit_button_quits()
    {
        Load("result");
        Run(2.5f);
        Click("Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Material_factory_keeps_one_material_per_shader_and_destroys_them_on_dispose()
    {
        Shader.Register("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        // A second Get for the same shader returns the same instance, named "PostFX - Bloom" and
        // marked DontSave; an unregistered name throws ArgumentException, and after Dispose the
        // material compares equal to null a frame later.
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        factory.Dispose();
        Engine.Frame(0.02f);
        Assert.True(bloom == null);
    }
}
