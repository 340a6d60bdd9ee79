// Plain stand-in of the Unity engine: plain physics. Rigidbodies integrate their velocity; colliders are
// boxes, spheres and capsules tested by their world bounds; overlapping pairs are pushed apart and get
// OnCollisionEnter or OnTriggerEnter/Exit; Raycast and OverlapSphere test the same bounds with layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// AddTorque with ForceMode.Force or Impulse divides the torque by mass in this stub; Unity
    /// divides by the body's inertia tensor, so the same torque gives different spin here.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;
        internal Vector3 force, torque;

        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);

        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
            }
        }

        public void AddTorque(Vector3 t) => AddTorque(t, ForceMode.Force);

        public void AddTorque(Vector3 t, ForceMode mode)
        {
            if (isKinematic)
                return;
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange)
                angularVelocity += mode == ForceMode.Impulse ? t / mass : t;
            else
                torque += mode == ForceMode.Force ? t / mass : t;
        }

        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode)
        {
            AddForce(f, mode);
            AddTorque(Vector3.Cross(position - transform.position, f), mode);
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb)
                        return rb;
                }
                return null;
            }
        }

        internal virtual Vector3 HalfExtents => Vector3.zero;

        public Bounds bounds
        {
            get
            {
                // Each half-extent is scaled by its own axis of lossyScale, so a non-uniformly
                // scaled sphere gets box-shaped bounds here; Unity sizes a sphere's radius by the
                // largest absolute scale component.
                Vector3 s = transform.lossyScale, h = Vector3.Scale(HalfExtents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
                Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.TransformPoint(center), ext * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfExtents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfExtents => new Vector3(radius, radius, radius);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 HalfExtents
        {
            get
            {
                Vector3 h = new Vector3(radius, radius, radius);
                h[direction] = Math.Max(height * 0.5f, radius);
                return h;
            }
        }
    }

    /// <summary>A wheel: it holds its settings and takes no part in contacts.</summary>
    public class WheelCollider : Collider
    {
        public float mass = 20f;
        public float radius = 0.5f;
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds o) =>
            min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;

        public Vector3 ClosestPoint(Vector3 p) =>
            new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Collider thisCollider { get; internal set; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        /// <summary>Unity's built-in names; every new name gets the next free layer from 8.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = Math.Max(8, layers.Values.Max() + 1);
                if (layer > 31)
                    return -1;
                layers[layerName] = layer;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                    m |= 1 << l;
            }
            return m;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        internal static void Forget(Component c)
        {
            if (c is Collider col)
                touching.RemoveWhere(p => p.Item1 == col || p.Item2 == col);
        }

        static IEnumerable<Collider> Colliders() => Host.Enabled<Collider>().Where(c => !(c is WheelCollider));

        /// <summary>
        /// Only OnCollisionEnter, OnTriggerEnter and OnTriggerExit are ever sent by this stub;
        /// Unity also sends OnCollisionStay, OnCollisionExit and OnTriggerStay.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Host.Enabled<Rigidbody>())
            {
                if (rb.isKinematic)
                {
                    rb.force = rb.torque = Vector3.zero;
                    continue;
                }
                Vector3 v = rb.velocity + rb.force * dt;
                if (rb.useGravity)
                    v += gravity * dt;
                v *= Math.Max(0f, 1f - rb.drag * dt);
                if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                rb.velocity = v;
                rb.transform.position += v * dt;
                Vector3 w = (rb.angularVelocity + rb.torque * dt) * Math.Max(0f, 1f - rb.angularDrag * dt);
                // Rotation is zeroed only when all three FreezeRotation flags are set; a single
                // flag such as FreezeRotationY has no effect here, while Unity freezes each axis
                // on its own.
                if ((rb.constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation)
                    w = Vector3.zero;
                rb.angularVelocity = w;
                if (w.sqrMagnitude > 1e-10f)
                    rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
                rb.force = rb.torque = Vector3.zero;
            }

            Collider[] all = Colliders().ToArray();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var rolling = new Dictionary<Rigidbody, bool>();
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<Action>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((!ra && !rb) || (ra && ra == rb))
                        continue;
                    Bounds ba = bounds[i], bb = bounds[j];
                    if (!ba.Intersects(bb))
                        continue;
                    Collider a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra && !ra.isKinematic, dynB = rb && !rb.isKinematic;
                    if (!trigger && !dynA && !dynB)
                        continue;
                    now.Add((a, b));
                    bool isNew = !touching.Contains((a, b));
                    if (trigger)
                    {
                        if (isNew)
                        {
                            events.Add(() => Send(a, "OnTriggerEnter", b));
                            events.Add(() => Send(b, "OnTriggerEnter", a));
                        }
                        continue;
                    }
                    Vector3 relative = (ra ? ra.velocity : Vector3.zero) - (rb ? rb.velocity : Vector3.zero);
                    Vector3 normal = Resolve(ba, bb, ra, rb, dynA, dynB);
                    Friction(ra, rb, dynA, normal, dt, rolling);
                    Friction(rb, ra, dynB, -normal, dt, rolling);
                    if (isNew)
                    {
                        Vector3 lo = new Vector3(Math.Max(ba.min.x, bb.min.x), Math.Max(ba.min.y, bb.min.y), Math.Max(ba.min.z, bb.min.z));
                        Vector3 hi = new Vector3(Math.Min(ba.max.x, bb.max.x), Math.Min(ba.max.y, bb.max.y), Math.Min(ba.max.z, bb.max.z));
                        Vector3 point = (lo + hi) * 0.5f;
                        var forA = new Collision { relativeVelocity = relative, collider = b, rigidbody = rb, contacts = new[] { new ContactPoint { point = point, thisCollider = a } } };
                        var forB = new Collision { relativeVelocity = -relative, collider = a, rigidbody = ra, contacts = new[] { new ContactPoint { point = point, thisCollider = b } } };
                        events.Add(() => Send(a, "OnCollisionEnter", forA));
                        events.Add(() => Send(b, "OnCollisionEnter", forB));
                    }
                }
            foreach (var pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1 && pair.Item2)
                {
                    var (a, b) = pair;
                    events.Add(() => Send(a, "OnTriggerExit", b));
                    events.Add(() => Send(b, "OnTriggerExit", a));
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach (Action e in events)
                e();
        }

        /// <summary>
        /// Pushes the pair apart along the axis of least overlap; along it, closing bodies leave with their
        /// common velocity, as with no bounce. Returns the normal from b to a.
        /// </summary>
        static Vector3 Resolve(Bounds ba, Bounds bb, Rigidbody ra, Rigidbody rb, bool dynA, bool dynB)
        {
            Vector3 d = ba.center - bb.center;
            Vector3 overlap = ba.extents + bb.extents - new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z));
            int axis = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
            Vector3 normal = Vector3.zero;
            normal[axis] = d[axis] >= 0 ? 1 : -1;
            float depth = Math.Max(0, overlap[axis]);
            float shareA = dynA && dynB ? rb.mass / (ra.mass + rb.mass) : dynA ? 1 : 0;
            if (dynA)
                ra.transform.position += normal * (depth * shareA);
            if (dynB)
                rb.transform.position -= normal * (depth * (1 - shareA));
            float va = ra ? Vector3.Dot(ra.velocity, normal) : 0, vb = rb ? Vector3.Dot(rb.velocity, normal) : 0;
            if (va - vb >= 0)
                return normal;
            if (dynA && dynB)
            {
                float common = (ra.mass * va + rb.mass * vb) / (ra.mass + rb.mass);
                ra.velocity += normal * (common - va);
                rb.velocity += normal * (common - vb);
            }
            else if (dynA)
                ra.velocity += normal * (vb - va);
            else
                rb.velocity += normal * (va - vb);
            return normal;
        }

        public const float friction = 0.6f;

        /// <summary>
        /// A body resting on another slides less and less (friction 0.6 against gravity), unless it rolls on
        /// wheels.
        /// </summary>
        static void Friction(Rigidbody body, Rigidbody other, bool dynamic, Vector3 normal, float dt, Dictionary<Rigidbody, bool> rolling)
        {
            if (!dynamic || normal.y < 0.5f)
                return;
            if (!rolling.TryGetValue(body, out bool onWheels))
                rolling[body] = onWheels = body.GetComponentInChildren<WheelCollider>() != null;
            if (onWheels)
                return;
            Vector3 otherVelocity = other ? other.velocity : Vector3.zero;
            Vector3 relative = body.velocity - otherVelocity;
            Vector3 tangential = relative - normal * Vector3.Dot(relative, normal);
            float speed = tangential.magnitude;
            if (speed < 1e-4f)
                return;
            float slowed = Math.Min(speed, friction * -gravity.y * dt);
            body.velocity -= tangential / speed * slowed;
        }

        static void Send(Collider c, string message, object arg)
        {
            if (!c)
                return;
            c.gameObject.SendMessage(message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb && rb.gameObject != c.gameObject)
                rb.gameObject.SendMessage(message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest collider of the mask whose bounds the ray enters from outside or from a face it starts on.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0)
                return false;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Bounds b = c.bounds;
                float tMin = 0, tMax = float.PositiveInfinity;
                int hitAxis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    if (Math.Abs(dir[k]) < 1e-8f)
                    {
                        miss = origin[k] < b.min[k] || origin[k] > b.max[k];
                        continue;
                    }
                    float t1 = (b.min[k] - origin[k]) / dir[k], t2 = (b.max[k] - origin[k]) / dir[k];
                    if (t1 > t2)
                        (t1, t2) = (t2, t1);
                    if (t1 > tMin || (hitAxis < 0 && t1 > -1e-4f))
                    {
                        tMin = Math.Max(t1, 0);
                        hitAxis = k;
                    }
                    tMax = Math.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (miss || hitAxis < 0 || tMin > best)
                    continue;
                Vector3 normal = Vector3.zero;
                normal[hitAxis] = dir[hitAxis] > 0 ? -1 : 1;
                best = tMin;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * tMin, normal = normal, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, ~0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}
