/*
 * Drives Program.Run with a script of timed input steps and checks the printed screen, one line
 * per step, reading the scene name and the Fragments= field from each line.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests : Stage
{
    /// <summary>
    /// Takes the single space-separated word starting with "Fragments=" and parses what follows its
    /// 10 characters, so "Fragments=70" gives 70; no such word, or more than one, throws.
    /// </summary>
    static int Fragments(string line) => int.Parse(line.Split(' ').Single(w => w.StartsWith("Fragments=")).Substring(10));

    [Fact]
    public void From_the_title_through_the_tutorial_gate_to_firing_at_the_turret_and_a_ring_blade_on_a_press()
    {
        var screen = new StringWriter();
        Program.Run(new StringReader("0.1 click=Start\n1.5 Vertical=1\n0.5\n2 Mouse0\n0.5\n0.5 Alpha2\n"), screen);
        var lines = screen.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.Contains(" tutorial ", lines[0]);
        Assert.Contains(" stage01 ", lines[1]);
        Assert.Contains("Fragments=0 ", lines[2]);
        Assert.True(Fragments(lines[3]) > 100);
        Assert.True(Get<Enemy_common>("Turret").hp < 1000);
        Assert.Contains("Ring skill=Wait", lines[5]);
        // The Alpha2 press on the last step throws a ring blade, costing exactly 100.
        Assert.Equal(Fragments(lines[4]) - 100, Fragments(lines[5]));
    }

    [Fact]
    public void Held_fire_kills_the_drone_locked_on_after_the_walk_in()
    {
        var screen = new StringWriter();
        Program.Run(new StringReader("0.1 click=Start\n1.5 Vertical=1\n0.5\n0.02 MouseX=8\n1 Mouse0\n"), screen);
        Assert.Equal(70, Fragments(screen.ToString().Split('\n')[4]));
        Assert.Null(Find("Drone"));
    }
}
