// Stand-in for the Unity engine (not the engine's own code): objects, game objects, components and
// transforms, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        public HideFlags hideFlags;
        internal bool destroyed;

        public virtual string name { get => m_name; set => m_name = value; }

        // A destroyed object compares equal to null and tests false, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.destroyed, b_null = b is null || b.destroyed;
            return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>
        /// Equals here is plain reference equality. So a destroyed object is not Equals to null,
        /// though == says it is. In Unity, Equals follows the same destroyed-means-null rule as ==.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (obj) Engine.pending_destroy.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation, out _);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original is GameObject g) return (T)(Object)Instantiate(g, position, rotation);
            var component = (Component)(Object)original;
            Engine.Clone(component.gameObject, position, rotation, out var map);
            return (T)map[component];
        }

        /// <summary>The components of type T on active objects of the running scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool active_self = true, prefab;

        /// <summary>A Transform subtype among the types (RectTransform) becomes the object's transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            var transform_type = types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            Attach((Component)Activator.CreateInstance(transform_type));
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                Attach((Component)Activator.CreateInstance(t));
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active_self && !prefab && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.scripts.Add(m);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return null;
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SetActive(bool value)
        {
            active_self = value;
            if (!value) Engine.StopCoroutines(this);
        }

        /// <summary>Calls the named method, private ones too, on each script of the object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(script, methodName);
        }

        /// <summary>The first active object of the running scene with that name, or null.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that no object uses gives null here, and FindGameObjectsWithTag gives an empty
        /// array. Unity throws when the tag is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls nothing on the script. In Unity, enabled is a
        /// property, and changing it calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        Vector3 local_position;
        Quaternion local_rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => local_position; set => local_position = value; }
        public Quaternion localRotation { get => local_rotation; set => local_rotation = value; }
        public Vector3 lossyScale => m_parent is null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_parent is null ? local_position : m_parent.TransformPoint(local_position);
            set => local_position = m_parent is null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent is null ? local_rotation : m_parent.rotation * local_rotation;
            set => local_rotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => local_rotation.eulerAngles; set => local_rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Transform root => m_parent is null ? this : m_parent.root;

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 world_position = position, world_scale = lossyScale;
                Quaternion world_rotation = rotation;
                m_parent?.children.Remove(this);
                m_parent = value;
                m_parent?.children.Add(this);
                position = world_position;
                rotation = world_rotation;
                var parent_scale = m_parent is null ? Vector3.one : m_parent.lossyScale;
                localScale = new Vector3(world_scale.x / parent_scale.x, world_scale.y / parent_scale.y, world_scale.z / parent_scale.z);
            }
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only a direct child whose name matches exactly is found here. Unity also takes a path
        /// with "/" and searches down through the hierarchy along it.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(float x, float y, float z) => local_rotation = local_rotation * Quaternion.Euler(x, y, z);

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 1e-6f) rotation = Quaternion.LookRotation(direction);
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        internal void CopyLocal(Transform from, Transform new_parent)
        {
            local_position = from.local_position;
            local_rotation = from.local_rotation;
            localScale = from.localScale;
            m_parent = new_parent;
            new_parent?.children.Add(this);
        }
    }

    /// <summary>A Transform whose position is in screen pixels on the overlay canvas.</summary>
    public class RectTransform : Transform
    {
    }
}
