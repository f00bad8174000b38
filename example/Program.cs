using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the title scene and runs the frame loop. Each input line is `SECONDS [NAME ...]`:
/// for that long, in frames of one fixed step (50 a second), the named inputs are held and all others
/// released. After each line one line is printed: game time, the scene, every shown Text and the boss's HP bar.
/// </summary>
public static class Program
{
    public static void Main() => Run(Console.In, Console.Out);

    public static void Run(TextReader input, TextWriter output)
    {
        new Scenes();
        SceneManager.LoadScene("title");
        Engine.Frame(0);
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Hold(words.Skip(1).ToArray());
            int frames = (int)Math.Round(float.Parse(words[0], CultureInfo.InvariantCulture) * 50);
            for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame(0.02f);
            output.WriteLine(Screen());
        }
    }

    static void Hold(string[] names)
    {
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            if (names.Contains(key.ToString())) Input.Press(key);
            else Input.Release(key);
        foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" })
        {
            var set = names.FirstOrDefault(n => n.StartsWith(axis.Replace(" ", "") + "="));
            Input.SetAxis(axis, set == null ? 0 : float.Parse(set.Split('=')[1], CultureInfo.InvariantCulture));
        }
        foreach (var name in names.Where(n => n.StartsWith("click=")))
            GameObject.Find(name.Substring(6))?.GetComponent<Button>()?.onClick.Invoke();
        foreach (var name in names.Where(n => n.StartsWith("pick=")))
        {
            var parts = name.Substring(5).Split(':');
            var dropdown = GameObject.Find(parts[0])?.GetComponent<Dropdown>();
            if (dropdown != null) dropdown.value = int.Parse(parts[1]);
        }
    }

    static string Screen()
    {
        var shown = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.name + "=" + t.text);
        var boss = UnityEngine.Object.FindObjectsOfType<Boss_HP_UI>().Select(b => "boss=" + b.GetComponent<Slider>().value.ToString("F3", CultureInfo.InvariantCulture));
        return string.Join(" ", new[] { Time.time.ToString("F2", CultureInfo.InvariantCulture), SceneManager.GetActiveScene().name }.Concat(shown).Concat(boss));
    }
}
