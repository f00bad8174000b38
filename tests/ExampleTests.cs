using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests : Stage
{
    [Fact]
    public void From_the_title_through_the_tutorial_gate_to_firing_at_the_turret()
    {
        var screen = new StringWriter();
        Program.Run(new StringReader("0.1 click=Start\n1.5 Vertical=1\n0.5\n2 Mouse0\n"), screen);
        var lines = screen.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.Contains(" tutorial ", lines[0]);
        Assert.Contains(" stage01 ", lines[1]);
        Assert.Contains("Fragments=0 ", lines[2]);
        var fragments = lines[3].Split(' ').Single(w => w.StartsWith("Fragments="));
        Assert.True(int.Parse(fragments.Substring(10)) > 0);
        Assert.True(Get<Enemy_common>("Turret").hp < 1000);
    }
}
