// Stand-in for the Unity engine's physics, plainly: box and sphere colliders, raycasts in each collider's own
// space honouring layer masks, trigger and collision messages between overlapping colliders where one side has
// a Rigidbody (checked each FixedUpdate), and Rigidbody moving by its velocity and gravity. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders answer raycasts and sweeps one at a time. On each fixed step, the rigidbodies move
    /// and overlapping pairs, found from their bounds, get enter, stay or exit messages.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>Layer names as the project's settings give them; the host names the game's own layers.</summary>
        public static readonly Dictionary<int, string> names = Enumerable.Range(0, s_Names.Length).ToDictionary(i => i, i => s_Names[i]);
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { foreach (var p in names) if (p.Value == name) return p.Key; return -1; }
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        int m_BodyVersion = -1;
        Rigidbody m_Body;
        public Rigidbody attachedRigidbody
        {
            get
            {
                if (m_BodyVersion != GameObject.s_ActiveVersion) { m_Body = GetComponentInParent<Rigidbody>(); m_BodyVersion = GameObject.s_ActiveVersion; }
                return m_Body;
            }
        }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalHalfSize { get { return Vector3.one * 0.5f; } }
        /// <summary>The box in the collider's own space, transformed: its world-aligned bounds.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 c = LocalCenter, h = LocalHalfSize;
                var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }
        int m_BoundsEpoch = -1;
        Bounds m_Bounds;
        /// <summary>The world bounds, kept for one physics step or one Update pass.</summary>
        internal Bounds CachedBounds
        {
            get
            {
                if (m_BoundsEpoch != Physics.s_Epoch) { m_Bounds = bounds; m_BoundsEpoch = Physics.s_Epoch; }
                return m_Bounds;
            }
        }
        internal bool Active { get { return IsAlive && m_Enabled && gameObject.activeInHierarchy && !gameObject.m_IsAsset; } }

        /// <summary>Slab test against the collider's box in its own space, so that position, rotation and scale count.</summary>
        internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 o = transform.InverseTransformPoint(ray.origin) - LocalCenter;
            Vector3 d = transform.InverseTransformVector(ray.direction);
            Vector3 h = LocalHalfSize;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            // A ray that starts inside the box hits it here at distance 0. Unity reports no hit
            // for a collider that contains the ray's origin.
            float t = Mathf.Max(tmin, 0f);
            Vector3 world = transform.TransformPoint(o + d * t + LocalCenter);
            float dist = Vector3.Distance(ray.origin, world);
            if (dist > maxDistance) return false;
            Vector3 n = Vector3.zero; n[axis] = d[axis] > 0 ? -1 : 1;
            hit = new RaycastHit { point = world, distance = dist, collider = this, normal = transform.TransformDirection(n).normalized };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalHalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalHalfSize { get { return Vector3.one * radius; } }
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            if (disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            // An origin inside the sphere also gives a hit at distance 0, where Unity gives none.
            if (t < 0) t = q <= 0 ? 0 : -b + Mathf.Sqrt(disc);
            if (t < 0 || t > maxDistance) return false;
            Vector3 p = ray.GetPoint(t);
            hit = new RaycastHit { point = p, distance = t, collider = this, normal = (p - c).normalized };
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        /// <summary>The colliders that this body's colliders would hit moving along the direction.</summary>
        public RaycastHit[] SweepTestAll(Vector3 direction, float distance)
        {
            var own = gameObject.GetComponentsInChildren<Collider>();
            var hits = new List<RaycastHit>();
            foreach (Collider c in Physics.ActiveColliders().Where(c => !own.Contains(c) && !c.isTrigger))
                foreach (Collider mine in own)
                {
                    Bounds b = mine.bounds;
                    b.center += direction.normalized * distance * 0.5f;
                    b.extents += new Vector3(Mathf.Abs(direction.x), Mathf.Abs(direction.y), Mathf.Abs(direction.z)).normalized * distance * 0.5f;
                    // Unity sweeps the collider shapes and reports the contact. This stub tests
                    // grown world bounds instead, gives the other collider's bounds centre as the
                    // point, and measures distance centre to centre.
                    if (b.Intersects(c.bounds)) { hits.Add(new RaycastHit { collider = c, point = c.bounds.center, distance = Vector3.Distance(mine.bounds.center, c.bounds.center) }); break; }
                }
            return hits.ToArray();
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        static HashSet<KeyValuePair<Collider, Collider>> s_Contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static int s_Epoch;
        internal static IEnumerable<Collider> ActiveColliders() { return EngineLoop.s_Colliders.Where(c => c.Active).ToArray(); }

        /// <summary>A cheap test of the ray against a box grown by a margin, before the exact test.</summary>
        static bool MayHit(Ray ray, float maxDistance, Bounds b)
        {
            Vector3 mn = b.min - Vector3.one, mx = b.max + Vector3.one;
            float tmin = 0, tmax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < mn[i] || o > mx[i]) return false; continue; }
                float t1 = (mn[i] - o) / d, t2 = (mx[i] - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (Collider c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !MayHit(ray, maxDistance, c.CachedBounds)) continue;
                RaycastHit h;
                if (c.Intersect(ray, maxDistance, out h) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
            }
            return found;
        }

        /// <summary>One fixed step: bodies move, then overlapping pairs get their trigger or collision messages.</summary>
        internal static void Step(float dt)
        {
            s_Epoch++;
            var cols = ActiveColliders().ToList();
            foreach (Rigidbody rb in cols.Select(c => c.attachedRigidbody).Where(r => r != null).Distinct())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                // Angular velocity is never applied, so bodies do not turn as they would in Unity.
                rb.transform.position += rb.velocity * dt;
            }
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            var bodies = cols.ToDictionary(c => c, c => c.attachedRigidbody);
            var boxes = cols.ToDictionary(c => c, c => c.CachedBounds);
            // Kinematic bodies count here too. A kinematic body against a static non-trigger
            // collider therefore gets collision messages, which Unity sends only when a
            // non-kinematic body is involved.
            var moving = cols.Where(c => bodies[c] != null).ToList();
            foreach (Collider a in moving)
                foreach (Collider b in cols)
                {
                    if (a == b || bodies[a] == bodies[b] || (bodies[b] != null && a.GetInstanceID() > b.GetInstanceID())) continue;
                    // Overlap is judged from world-aligned bounds, not the exact shapes Unity
                    // uses, so rotated boxes and spheres touch sooner here.
                    if (boxes[a].Intersects(boxes[b])) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (var p in now) Notify(p, s_Contacts.Contains(p) ? "Stay" : "Enter");
            foreach (var p in s_Contacts) if (!now.Contains(p) && p.Key.IsAlive && p.Value.IsAlive) Notify(p, "Exit");
            s_Contacts = now;
        }
        static void Notify(KeyValuePair<Collider, Collider> p, string phase)
        {
            Collider a = p.Key, b = p.Value;
            if (a.isTrigger || b.isTrigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
            }
            else
            {
                Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero, vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
                Deliver(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va });
                Deliver(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb });
            }
        }
        static void Deliver(Collider to, string message, object arg)
        {
            if (!to.IsAlive || !to.gameObject.activeInHierarchy) return;
            EngineLoop.Send(to.gameObject, message, arg);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject && rb.gameObject.activeInHierarchy) EngineLoop.Send(rb.gameObject, message, arg);
        }
    }
}
