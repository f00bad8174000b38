using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh scene, with repeatable draws and run totals at zero.</summary>
public abstract class Stage : System.IDisposable
{
    /// <summary>Set by a test whose run may leave script exceptions behind; every other test fails on one.</summary>
    protected bool errors_allowed;

    public void Dispose()
    {
        if (!errors_allowed) Xunit.Assert.Equal(0, Engine.errors);
    }

    protected Stage()
    {
        Engine.Reset();
        Random.InitState(7);
        Manager.total_time = Manager.total_fragments = Manager.total_damege = 0;
    }

    /// <summary>Builds a scene as the example does, before any of its scripts start.</summary>
    protected static void Build(string scene)
    {
        new Scenes();
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
    }

    /// <summary>Builds a scene and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        Build(scene);
        Engine.Frame(0.02f);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>Active objects of that name, clones included.</summary>
    protected static int Count(string name) => System.Linq.Enumerable.Count(Object.FindObjectsOfType<Transform>(), t => t.name == name);

    protected static Player Player => Get<Player>("Player");

    protected static T Spawn<T>(T prefab, Vector3 position, Vector3 target) where T : Object =>
        Object.Instantiate(prefab, position, Quaternion.LookRotation(target - position));

    /// <summary>Frames of one fixed step each.</summary>
    protected static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / 0.02f); i++) Engine.Frame(0.02f);
    }

    protected static void Tap(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame(0.02f);
        Input.Release(key);
    }

    /// <summary>Holds a key from a frame too short for a fixed step into a frame that has one.</summary>
    protected static void PressBetweenSteps(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame(0.01f);
        Engine.Frame(0.01f);
    }

    protected static void Click(string button) => Get<UnityEngine.UI.Button>(button).onClick.Invoke();

    protected static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    static FieldInfo Member(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

    protected static object Field(object target, string name) => Member(target, name).GetValue(target);

    protected static void SetField(object target, string name, object value) => Member(target, name).SetValue(target, value);
}
