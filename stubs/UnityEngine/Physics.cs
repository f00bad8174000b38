// Stand-in for the Unity engine (not the engine's own code): plain physics. Bodies move by their
// velocity, feel gravity and forces, stand on static colliders (by the axis-aligned box around each turned
// box); triggers and raycasts test the turned boxes themselves.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float angularDrag = 0.05f, maxAngularVelocity = 7f, mass = 1f;
        public bool useGravity = true;
        Vector3 acceleration, angular_acceleration;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Add(ref velocity, ref acceleration, force, mode);

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        /// <summary>
        /// With Force or Impulse, the torque is divided by mass here. Unity divides torque by the
        /// body's inertia tensor instead.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            Add(ref angularVelocity, ref angular_acceleration, transform.rotation * torque, mode);

        void Add(ref Vector3 speed, ref Vector3 pending, Vector3 amount, ForceMode mode)
        {
            if (mode == ForceMode.Force) pending += amount / mass;
            else if (mode == ForceMode.Acceleration) pending += amount;
            else speed += amount / mass;
        }

        internal void Step(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += acceleration * dt;
            angularVelocity += angular_acceleration * dt;
            acceleration = angular_acceleration = Vector3.zero;
            angularVelocity *= System.Math.Max(0f, 1f - dt * angularDrag);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            transform.position += velocity * dt;
            if (angularVelocity.magnitude > 1e-6f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>Its only handler in the game is empty.</summary>
    public class Collision
    {
    }

    public abstract class Collider : Component
    {
        public bool enabled = true, isTrigger;

        /// <summary>The turned box: its middle, its three face directions and its half size along each.</summary>
        internal abstract void Box(out Vector3 middle, out Vector3[] axes, out float[] half);

        /// <summary>The axis-aligned box around the turned box.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Box(out var middle, out var axes, out var half);
            var reach = new Vector3(Reach(axes, half, Vector3.right), Reach(axes, half, Vector3.up), Reach(axes, half, Vector3.forward));
            min = middle - reach;
            max = middle + reach;
        }

        /// <summary>
        /// This clamps to the axis-aligned box around the turned box. For a turned box, the result
        /// can therefore lie outside the collider. Unity gives the closest point on the collider's
        /// own turned shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            Bounds(out var min, out var max);
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }

        /// <summary>The two turned boxes meet: no face direction of either, nor a cross product of two, parts them.</summary>
        internal bool Overlaps(Collider other)
        {
            Box(out var a, out var a_axes, out var a_half);
            other.Box(out var b, out var b_axes, out var b_half);
            var crosses = a_axes.SelectMany(u => b_axes.Select(v => Vector3.Cross(u, v))).Where(l => l.magnitude > 1e-3f);
            foreach (var l in a_axes.Concat(b_axes).Concat(crosses))
                if (Mathf.Abs(Vector3.Dot(b - a, l)) >= Reach(a_axes, a_half, l) + Reach(b_axes, b_half, l)) return false;
            return true;
        }

        static float Reach(Vector3[] axes, float[] half, Vector3 l) =>
            half[0] * Mathf.Abs(Vector3.Dot(axes[0], l)) + half[1] * Mathf.Abs(Vector3.Dot(axes[1], l)) + half[2] * Mathf.Abs(Vector3.Dot(axes[2], l));

        internal static bool Overlap(Vector3 a_min, Vector3 a_max, Vector3 b_min, Vector3 b_max) =>
            a_min.x < b_max.x && a_max.x > b_min.x && a_min.y < b_max.y && a_max.y > b_min.y && a_min.z < b_max.z && a_max.z > b_min.z;
    }

    /// <summary>Scaled and turned with its object.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal override void Box(out Vector3 middle, out Vector3[] axes, out float[] half)
        {
            middle = transform.TransformPoint(center);
            var rotation = transform.rotation;
            axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };
            var scaled = Vector3.Scale(transform.lossyScale, size);
            half = new[] { Mathf.Abs(scaled.x) / 2, Mathf.Abs(scaled.y) / 2, Mathf.Abs(scaled.z) / 2 };
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            // Only static solid colliders count as ground. Two rigidbodies never push each other
            // apart here, as they do in Unity. Landing sends no OnCollisionEnter either.
            var ground = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null).ToList();
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
            {
                body.Step(dt);
                var own = body.GetComponent<Collider>();
                if (own == null || !own.enabled || own.isTrigger) continue;
                foreach (var floor in ground)
                {
                    own.Bounds(out var min, out var max);
                    floor.Bounds(out var floor_min, out var floor_max);
                    if (!Collider.Overlap(min, max, floor_min, floor_max)) continue;
                    // An overlapping body is only ever lifted onto the top of the floor's box,
                    // never pushed sideways or down. Only its downward speed is cancelled. Unity
                    // resolves each contact along its normal.
                    body.transform.position += new Vector3(0, floor_max.y - min.y, 0);
                    if (body.velocity.y < 0) body.velocity.y = 0;
                }
            }
        }

        /// <summary>OnTriggerEnter, once per overlap, to every script of both objects, disabled ones too.</summary>
        internal static void SendTriggers()
        {
            var colliders = Colliders();
            var min = new Vector3[colliders.Count];
            var max = new Vector3[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) colliders[i].Bounds(out min[i], out max[i]);
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // No rigidbody is needed on either collider for a trigger to fire here. Unity
                    // sends trigger messages only when at least one collider of the pair has a
                    // Rigidbody.
                    if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && Collider.Overlap(min[i], max[i], min[j], max[j])
                        && colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add(pair);
                        if (!overlaps.Contains(pair)) entered.Add(pair);
                    }
                }
            overlaps = now;
            // Only OnTriggerEnter is sent. Pairs that stay in contact or part raise nothing here,
            // where Unity sends OnTriggerStay and OnTriggerExit.
            foreach (var (a, b) in entered)
            {
                Notify(a.gameObject, b);
                Notify(b.gameObject, a);
            }
        }

        static void Notify(GameObject target, Collider other)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToArray())
                if (!script.destroyed) Engine.Call(script, "OnTriggerEnter", other);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        /// <summary>The nearest enabled collider along the ray, leaving out any collider that holds the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                c.Box(out var middle, out var axes, out var half);
                float near = 0, far = float.PositiveInfinity;
                bool inside = true, miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Vector3.Dot(origin - middle, axes[axis]), v = Vector3.Dot(d, axes[axis]);
                    float lo = -half[axis], hi = half[axis];
                    inside &= o > lo && o < hi;
                    if (System.Math.Abs(v) < 1e-9f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (inside || miss || near > far || near > best) continue;
                best = near;
                hitInfo = new RaycastHit { point = origin + d * near, collider = c };
            }
            return hitInfo.collider != null;
        }
    }
}
