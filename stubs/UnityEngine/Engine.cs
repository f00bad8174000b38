// Stand-in for the Unity engine (not the engine's own code): the player loop, coroutines, cloning,
// deferred destruction, time, input and the small static services the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in only: the engine's player loop, run one frame at a time by the host.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static List<Object> pending_destroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double time, fixed_accumulator;
        static int frame_count;

        /// <summary>Exceptions thrown by scripts' messages and coroutines, each also written to standard error.</summary>
        public static int errors;

        /// <summary>Empties the scene and puts time, input, cursor and the active scene back to their defaults.</summary>
        public static void Reset()
        {
            objects.Clear();
            scripts.Clear();
            pending_destroy.Clear();
            Physics.overlaps.Clear();
            time = fixed_accumulator = 0;
            frame_count = errors = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Application.quitRequested = false;
            SceneManager.Reset();
        }

        /// <summary>Keeps an object and its children out of the running scene, as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            g.prefab = true;
            return g;
        }

        /// <summary>Runs one frame of the given real length; nothing once the game has asked to quit.</summary>
        public static void Frame(float seconds)
        {
            if (Application.quitRequested) return;
            frame_count++;
            double scaled = seconds * Time.timeScale;
            time += scaled;
            fixed_accumulator += scaled;
            // Unity caps the fixed steps run in one frame through Time.maximumDeltaTime. Here, a
            // long frame runs every fixed step that fits.
            while (Time.timeScale > 0 && fixed_accumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixed_accumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunStarts();
                Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunStarts();
                Physics.SendTriggers();
                DestroyPending();
            }
            Time.time = (float)time;
            Time.deltaTime = (float)scaled;
            RunStarts();
            Send("Update");
            // Here, coroutines only pause while their object is inactive in the hierarchy and
            // carry on once it is reactivated. In Unity, deactivating the GameObject stops its
            // coroutines for good.
            foreach (var script in scripts.ToArray())
                if (!script.destroyed && script.gameObject.activeInHierarchy)
                    foreach (var c in script.coroutines.ToArray())
                        if (!c.done && c.Ready(frame_count)) Step(c);
            foreach (var animator in Object.FindObjectsOfType<Animator>())
                if (animator.enabled) animator.Step();
            RunStarts();
            Send("LateUpdate");
            DestroyPending();
            SceneManager.FinishLoad();
            Input.ClearEdges();
        }

        static void RunStarts()
        {
            for (int i = 0; i < scripts.Count; i++)
            {
                var s = scripts[i];
                if (!s.started && s.enabled && !s.destroyed && s.gameObject.activeInHierarchy)
                {
                    s.started = true;
                    Call(s, "Start");
                }
            }
        }

        static void Send(string message)
        {
            foreach (var s in scripts.ToArray())
                if (s.started && s.enabled && !s.destroyed && s.gameObject.activeInHierarchy) Call(s, message);
        }

        internal static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null) return;
            try
            {
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            errors++;
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            owner.coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Report(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame_count;
            if (c.wait is WaitForSeconds w) c.resume_at = time + w.seconds;
        }

        internal static void StopCoroutines(GameObject g)
        {
            foreach (var script in g.components.OfType<MonoBehaviour>())
            {
                foreach (var c in script.coroutines) c.done = true;
                script.coroutines.Clear();
            }
            foreach (var child in g.transform.children) StopCoroutines(child.gameObject);
        }

        internal static void DestroyPending()
        {
            while (pending_destroy.Count > 0)
            {
                var list = pending_destroy.ToArray();
                pending_destroy.Clear();
                foreach (var o in list) Kill(o);
            }
            scripts.RemoveAll(s => s.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                StopCoroutines(g);
                foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) m.coroutines.Clear();
            }
            else if (o is Transform) return;
            o.destroyed = true;
        }

        /// <summary>
        /// Clones the hierarchy: new components (field initialisers run), then each public field copied,
        /// lists and arrays copied, references inside the original pointed at their copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component source && !(source is Transform))
                    foreach (var field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly))
                        field.SetValue(pair.Value, CopyValue(field.GetValue(source), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name, g.transform.GetType()) { tag = g.tag, active_self = g.active_self };
            copy.transform.CopyLocal(g.transform, parent);
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (var c in g.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in g.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal object wait;
        internal double resume_at;
        internal int frame;
        internal bool done;

        internal bool Ready(int frame_now) => wait switch
        {
            WaitForSeconds _ => Time.time >= resume_at - 1e-4,
            Coroutine other => other.done,
            _ => frame_now > frame,
        };
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Space, LeftShift, E, Q, Escape, Alpha1, Alpha2, Alpha3, UpArrow, DownArrow, Mouse0, Mouse1 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Returns exactly the value the host set, with no smoothing. Unity's keyboard axes ease
        /// toward their target over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>Stand-in only: the host holds a key or mouse button (Mouse0, Mouse1).</summary>
        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        /// <summary>Stand-in only: the host releases a key or mouse button.</summary>
        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        /// <summary>Stand-in only: the host sets an axis ("Horizontal", "Vertical", "Mouse X", "Mouse Y").</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void ClearEdges()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            ClearEdges();
            axes.Clear();
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        /// <summary>Stand-in only: set once the game has asked to quit; the host's loop stops.</summary>
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        /// <summary>Raised after a load; scenes are engine assets, so the host builds the new scene's objects here.</summary>
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Takes effect at the end of the frame: every object of the old scene is destroyed.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void FinishLoad()
        {
            if (pending == null) return;
            foreach (var g in Engine.objects) Object.Destroy(g);
            Engine.DestroyPending();
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = default;
            pending = null;
            sceneLoaded = null;
        }
    }
}
