// Stand-in for the Unity engine (UnityEngine): colliders (axis-aligned boxes), raycasts, layers,
// trigger messages and rigidbodies, written from what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }

        public bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        /// <summary>Slab test; a ray starting inside the box does not hit it, as in Unity.</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0) return false;
            distance = near;
            return true;
        }
    }

    public struct LayerMask
    {
        public int value;
        static string[] s_names;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        /// <summary>Unity's built-in layers and the project's own, from ProjectSettings/TagManager.asset.</summary>
        static string[] Names()
        {
            if (s_names != null) return s_names;
            var names = new string[32];
            var file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
            int i = -1;
            foreach (var line in File.ReadAllLines(file))
            {
                if (line.Trim() == "layers:") { i = 0; continue; }
                if (i >= 0 && i < 32 && line.TrimStart().StartsWith("-")) names[i++] = line.Trim().TrimStart('-').Trim();
            }
            return s_names = names;
        }

        public static int NameToLayer(string name) { return Array.IndexOf(Names(), name); }

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? Names()[layer] ?? string.Empty : string.Empty; }

        public static int GetMask(params string[] names) { return names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>
        /// Looks only on this collider's own GameObject, where Unity also finds a Rigidbody on a
        /// parent.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled || !gameObject.activeInHierarchy || !bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Rotation moves only the centre; the size is the scaled box itself, not the axis-aligned
        /// box enclosing its rotated corners that Unity reports.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 world = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), world);
            }
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 m_force, m_torque;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_force += force / mass; break;
                case ForceMode.Acceleration: m_force += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

        /// <summary>
        /// Torque is divided by mass, not by the inertia tensor that Unity uses, so a body's shape
        /// and size do not change how fast it spins.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.VelocityChange) angularVelocity += torque;
            else if (mode == ForceMode.Impulse) angularVelocity += torque / mass;
            else m_torque += mode == ForceMode.Force ? torque / mass : torque;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();
        const float friction = 0.6f;

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            ClearContacts();
        }

        internal static void ClearContacts() { s_contacts.Clear(); }

        static List<Collider> Colliders()
        {
            return Engine.LiveComponents().OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (var c in Colliders())
            {
                // Layer 2 is skipped even when layerMask includes it, where in Unity only the
                // default mask leaves that layer out.
                if (c.gameObject.layer == 2 || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                if (c.Raycast(ray, out RaycastHit h, maxDistance) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out RaycastHit _, maxDistance, layerMask);
        }

        /// <summary>One fixed step: dynamic bodies move and rest on solid colliders; then trigger messages.</summary>
        internal static void Step(float dt)
        {
            var colliders = Colliders();
            foreach (var body in Engine.LiveComponents().OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                if (body.isKinematic) { body.m_force = body.m_torque = Vector3.zero; continue; }
                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity += body.m_force * dt;
                body.angularVelocity += body.m_torque * dt;
                body.m_force = body.m_torque = Vector3.zero;
                body.transform.position += body.velocity * dt;
                body.transform.rotation = Quaternion.Euler(body.angularVelocity * (Mathf.Rad2Deg * dt)) * body.transform.rotation;
                // Bodies are pushed out only against non-trigger colliders that have no Rigidbody
                // or a kinematic one, so two dynamic bodies pass through each other, unlike in
                // Unity.
                foreach (var own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    foreach (var solid in colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject && (c.attachedRigidbody == null || c.attachedRigidbody.isKinematic)))
                        Resolve(body, own, solid);
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any overlap involving a trigger counts here; Unity reports trigger events
                    // only when at least one of the two colliders has a Rigidbody attached.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now)
                Notify(pair, s_contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in s_contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList())
                Notify(pair, "OnTriggerExit");
            s_contacts = now;
        }

        static void Notify((Collider, Collider) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.Item1, pair.Item2), (pair.Item2, pair.Item1) })
            {
                if (!self || !other) continue;
                // Disabled MonoBehaviours get no trigger messages here, while Unity sends trigger
                // events to disabled ones too.
                foreach (var b in self.gameObject.Live().OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                    if (Engine.HasMethod(b, message)) Engine.Call(b, message, other, true);
            }
        }

        /// <summary>Pushes the body out along the shallower of x and y, stopping it on that axis, with friction.</summary>
        static void Resolve(Rigidbody body, Collider own, Collider solid)
        {
            // Overlap is resolved on x or y only, z is never pushed out, and there is no bounce,
            // unlike Unity's 3D solver.
            Bounds a = own.bounds, b = solid.bounds;
            if (!a.Intersects(b)) return;
            float px = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
            float py = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
            int axis = px < py ? 0 : 1, other = 1 - axis;
            float depth = axis == 0 ? px : py;
            float sign = a.center[axis] < b.center[axis] ? -1 : 1;
            Vector3 push = Vector3.zero;
            push[axis] = depth * sign;
            body.transform.position += push;
            Vector3 v = body.velocity;
            if (v[axis] * sign < 0)
            {
                float stop = Math.Abs(v[axis]) * friction;
                v[other] = Math.Abs(v[other]) <= stop ? 0 : v[other] - Math.Sign(v[other]) * stop;
                v[axis] = 0;
                body.velocity = v;
            }
        }
    }
}
