// Stand-in for the Unity engine (not the engine's own code): camera projection, animator, particles,
// materials and shaders. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int pixelWidth => 1920;
        public int pixelHeight => 1080;

        /// <summary>The first active, enabled Camera tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float focal => pixelHeight / 2f / (float)System.Math.Tan(fieldOfView / 2f * Mathf.Deg2Rad);

        /// <summary>Screen pixels with depth in z; points behind the camera are projected too.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = System.Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3(pixelWidth / 2f + p.x / z * focal, pixelHeight / 2f + p.y / z * focal, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = new Vector3((position.x - pixelWidth / 2f) / focal * position.z, (position.y - pixelHeight / 2f) / focal * position.z, position.z);
            return transform.position + transform.rotation * p;
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam.WorldToScreenPoint(worldPoint);

        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) => point;
    }

    public class Canvas : Behaviour
    {
    }

    public struct AnimatorStateInfo
    {
        internal string tag;
        public float length { get; internal set; }

        public bool IsTag(string tag) => this.tag == tag;
    }

    /// <summary>
    /// No animator controller exists here: the host gives the animator the transitions its controller
    /// would hold, and a set trigger moves it into that state at the next animator update.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        readonly Dictionary<string, AnimatorStateInfo> transitions = new Dictionary<string, AnimatorStateInfo>();
        AnimatorStateInfo current;

        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;

        /// <summary>Transitions take effect at once, so there is never a next state.</summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

        /// <summary>Stand-in only: the trigger moves the animator, from any state, into a state with this tag and length.</summary>
        public void AddTransition(string trigger, string tag, float length) =>
            transitions[trigger] = new AnimatorStateInfo { tag = tag, length = length };

        /// <summary>The animator update, after the scripts' Update: the first set trigger with a transition is consumed.</summary>
        internal void Step()
        {
            foreach (var transition in transitions)
                if (GetBool(transition.Key))
                {
                    current = transition.Value;
                    ResetTrigger(transition.Key);
                    return;
                }
        }
    }

    /// <summary>A Play emits a burst whose particles live lifetime seconds of game time.</summary>
    public class ParticleSystem : MonoBehaviour
    {
        /// <summary>Stand-in only: burst size, particle lifetime, and whether it plays at Start.</summary>
        public int burst = 10;
        public float lifetime = 1f;
        public bool playOnAwake = true;
        float ends_at = -1;

        public int particleCount => Time.time < ends_at ? burst : 0;

        public void Play() => ends_at = Time.time + lifetime;

        void Start()
        {
            if (playOnAwake) Play();
        }
    }

    public enum HideFlags { None = 0, DontSave = 52 }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>Stand-in only: shader assets are not in the project, so the host makes one known by name.</summary>
        public static Shader Register(string name) => known[name] = new Shader { name = name };

        public static Shader Find(string name) => known.TryGetValue(name, out var s) ? s : null;

        public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader) { }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            floats.Clear();
            foreach (var pair in mat.floats) floats[pair.Key] = pair.Value;
        }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var v) ? v : 0f;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
    }

    public class Renderer : Component
    {
        public Material material;
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
