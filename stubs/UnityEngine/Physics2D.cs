// Stand-in for Unity's 2D physics: axis-aligned colliders, rigidbodies moved each frame, contact messages, casts, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        internal static void Reset()
        {
            layers.Clear();
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
            for (int i = 0; i < builtIn.Length; i++) if (builtIn[i] != null) layers[builtIn[i]] = i;
        }
        static LayerMask() => Reset();
        /// <summary>A new name gets the next free user layer (from 8) on first use.</summary>
        public static int NameToLayer(string name)
        {
            // Unity returns -1 for a name that is not a defined layer; this stub instead claims
            // the next number above the highest used, at least 8, so the first unknown name gets 8
            // and the next gets 9.
            if (!layers.TryGetValue(name, out int i)) layers[name] = i = Math.Max(7, layers.Values.Max()) + 1;
            return i;
        }
    }

    /// <summary>Its world shape is axis-aligned: the box around the transformed box, or a circle.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        Vector2 off;
        public Vector2 offset { get => off; set { off = value; Transform.version++; } }
        [NonSerialized] int cached = -1, rbListed = -1;
        [NonSerialized] Vector2 c, h;
        [NonSerialized] Rigidbody2D rb;
        internal abstract bool Circle { get; }
        internal abstract Vector2 Half(Matrix4x4 m);
        internal Vector2 Center { get { Refresh(); return c; } }
        /// <summary>Half size of the world box, or (radius, radius) for a circle.</summary>
        internal Vector2 Extent { get { Refresh(); return h; } }
        void Refresh()
        {
            if (cached == Transform.version) return;
            Matrix4x4 m = transform.localToWorldMatrix;
            c = m.MultiplyPoint3x4(offset);
            h = Half(m);
            cached = Transform.version;
        }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                if (rbListed != Scene.version) { rb = GetComponentInParent<Rigidbody2D>(true); rbListed = Scene.version; }
                return rb;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 sz = new Vector2(1, 1);
        public Vector2 size { get => sz; set { sz = value; Transform.version++; } }
        internal override bool Circle => false;
        /// <summary>
        /// Unity's BoxCollider2D turns with its transform, but here a turned box becomes its
        /// axis-aligned bounds: a size (1,1) box at unit scale turned 45 degrees gives half extents
        /// of about 0.707 each, a world box about 1.41 wide, reaching past the real box everywhere
        /// but its corners.
        /// </summary>
        internal override Vector2 Half(Matrix4x4 m) => new Vector2(
            Mathf.Abs(m.m00) * size.x / 2 + Mathf.Abs(m.m01) * size.y / 2, Mathf.Abs(m.m10) * size.x / 2 + Mathf.Abs(m.m11) * size.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        float r = 0.5f;
        public float radius { get => r; set { r = value; Transform.version++; } }
        internal override bool Circle => true;
        internal override Vector2 Half(Matrix4x4 m)
        {
            float s = radius * Mathf.Max(new Vector2(m.m00, m.m10).magnitude, new Vector2(m.m01, m.m11).magnitude);
            return new Vector2(s, s);
        }
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1, mass = 1;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;
        [NonSerialized] internal Vector2? moveTo;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        internal float Inertia
        {
            get
            {
                Collider2D c = GetComponent<Collider2D>();
                return c == null ? mass * 0.1f : mass * (c.Extent.x * c.Extent.x + c.Extent.y * c.Extent.y) / 3;
            }
        }
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
        }
        /// <summary>The force, and a turn from its lever arm about the body's position.</summary>
        public void AddForceAtPosition(Vector2 f, Vector2 at, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            AddForce(f, mode);
            Vector2 r = at - position;
            float t = r.x * f.y - r.y * f.x;
            if (mode == ForceMode2D.Impulse) angularVelocity += t / Inertia * Mathf.Rad2Deg; else torque += t;
        }
        public void MovePosition(Vector2 p) => moveTo = p;
    }

    /// <summary>
    /// This joint has no fields and no effect in this stub, so the bodies it sits on move freely,
    /// while Unity's HingeJoint2D pins two bodies to a shared anchor they turn about.
    /// </summary>
    public class HingeJoint2D : Behaviour { }

    /// <summary>
    /// Only the other collider is filled here; Unity's Collision2D also carries contact points,
    /// relative velocity and both bodies, none of which exist in this stub.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    /// <summary>
    /// Unity's RaycastHit2D also gives the hit point and surface normal and converts to true when
    /// it hit something; this stub has neither, so callers must test collider against null.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance, fraction;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        const float ContactGap = 0.01f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static List<Collider2D> colliders = new List<Collider2D>();
        static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static int listed = -1;
        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            contacts.Clear();
            listed = -1;
        }

        static List<Collider2D> Colliders()
        {
            if (listed != Scene.version)
            {
                var live = Scene.objects.Where(g => g.Live).SelectMany(g => g.comps).ToList();
                colliders = live.OfType<Collider2D>().Where(c => c.enabled).ToList();
                bodies = live.OfType<Rigidbody2D>().ToList();
                listed = Scene.version;
            }
            return colliders;
        }

        /// <summary>How deep a shape (center, half size or (r, r) for a circle) reaches into a collider; negative when apart. n points from the collider to the shape.</summary>
        static float Depth(Collider2D col, Vector2 center, Vector2 half, bool circle, out Vector2 n)
        {
            Vector2 c = col.Center, h = col.Extent;
            if (circle && col.Circle)
            {
                Vector2 d = center - c;
                float dist = d.magnitude;
                n = dist > 1e-6f ? d / dist : Vector2.up;
                return half.x + h.x - dist;
            }
            if (circle || col.Circle)
            {
                Vector2 cc = circle ? center : c, bc = circle ? c : center, bh = circle ? h : half;
                var q = new Vector2(Mathf.Clamp(cc.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(cc.y, bc.y - bh.y, bc.y + bh.y));
                Vector2 d = cc - q;
                float dist = d.magnitude;
                if (dist > 1e-6f)
                {
                    n = circle ? d / dist : -d / dist;
                    return (circle ? half.x : h.x) - dist;
                }
            }
            Vector2 dd = center - c;
            float px = h.x + half.x - Mathf.Abs(dd.x), py = h.y + half.y - Mathf.Abs(dd.y);
            n = px < py ? new Vector2(Mathf.Sign(dd.x), 0) : new Vector2(0, Mathf.Sign(dd.y));
            return Mathf.Min(px, py);
        }

        /// <summary>The physics step: moves bodies, pushes dynamic ones out of solid colliders, sends contact messages.</summary>
        internal static void Step(float dt)
        {
            var cols = Colliders();
            // New world poses come from the poses before the step and are written parents first, so a body
            // is not dragged by a parent body's move.
            var moves = new List<(Rigidbody2D rb, Vector3 pos, Quaternion rot)>();
            foreach (Rigidbody2D rb in bodies)
            {
                if (rb.destroyed || rb.bodyType == RigidbodyType2D.Static) { rb.moveTo = null; continue; }
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.angularVelocity += rb.torque / rb.Inertia * Mathf.Rad2Deg * dt;
                }
                rb.force = Vector2.zero;
                rb.torque = 0;
                Vector3 pos = rb.transform.position;
                Vector2 to = rb.moveTo ?? (Vector2)pos + rb.velocity * dt;
                rb.moveTo = null;
                Quaternion rot = rb.transform.rotation;
                if (rb.angularVelocity != 0) rot = Quaternion.Euler(0, 0, rb.angularVelocity * dt) * rot;
                moves.Add((rb, new Vector3(to.x, to.y, pos.z), rot));
            }
            foreach (var m in moves.OrderBy(m => Depth(m.rb.transform)))
            {
                m.rb.transform.position = m.pos;
                m.rb.transform.rotation = m.rot;
            }
            foreach (var m in moves)
                if (m.rb.bodyType == RigidbodyType2D.Dynamic) PushOut(m.rb, cols);
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            for (int i = 0; i < cols.Count; i++)
            {
                Collider2D a = cols[i];
                Rigidbody2D ra = a.attachedRigidbody;
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D b = cols[j];
                    Rigidbody2D rb = b.attachedRigidbody;
                    if (ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !(Dynamic(ra) || Dynamic(rb))) continue;
                    if (Depth(b, a.Center, a.Extent, a.Circle, out _) > -ContactGap) now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b, trigger);
                }
            }
            foreach (var pair in now)
                Tell(pair.Value.a, pair.Value.b, pair.Value.trigger, contacts.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
            foreach (var pair in contacts)
                if (!now.ContainsKey(pair.Key)) Tell(pair.Value.a, pair.Value.b, pair.Value.trigger, "Exit2D");
            contacts = now;
        }

        static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);
        static bool Dynamic(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;

        /// <summary>Moves a dynamic body out of the solid colliders it sinks into, stopping its motion into them (friction 0.4 slows its slide and spin).</summary>
        static void PushOut(Rigidbody2D rb, List<Collider2D> cols)
        {
            var own = cols.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
            for (int iter = 0; iter < 3; iter++)
                foreach (Collider2D a in own)
                    foreach (Collider2D b in cols)
                    {
                        if (b.isTrigger || b.attachedRigidbody == rb) continue;
                        float depth = Depth(b, a.Center, a.Extent, a.Circle, out Vector2 n);
                        if (depth <= 0) continue;
                        rb.position += n * depth;
                        rb.angularVelocity *= 0.6f;
                        float into = Vector2.Dot(rb.velocity, n);
                        if (into >= 0) continue;
                        Vector2 tangent = rb.velocity - n * into;
                        // Friction is a fixed 0.4 with no bounce, matching Unity's defaults
                        // without a physics material, but applied as a one-off cut to the sliding
                        // speed: landing at velocity (3,-2) on a floor with n=(0,1) gives into=-2,
                        // tangent (3,0), and a new velocity of (2.2,0).
                        rb.velocity = tangent.magnitude <= -0.4f * into ? Vector2.zero : tangent - tangent.normalized * (-0.4f * into);
                    }
        }

        static void Tell(Collider2D a, Collider2D b, bool trigger, string when)
        {
            Deliver(a, b, trigger, when);
            Deliver(b, a, trigger, when);
        }

        /// <summary>Sends the message to the collider's object and to its body's object (trigger: the other collider; collision: a Collision2D).</summary>
        static void Deliver(Collider2D self, Collider2D other, bool trigger, string when)
        {
            if (self.destroyed || !self.go.Live) return;
            object arg = trigger ? other : (object)new Collision2D { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + when;
            var targets = new List<GameObject> { self.go };
            GameObject body = self.attachedRigidbody?.gameObject;
            if (body != null && body != self.go) targets.Add(body);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToList())
                    if (g.Live && !m.destroyed) Scene.Send(m, message, arg);
        }

        /// <summary>Sweeps a point (half 0), box (half size) or circle (radius) along a direction over enabled colliders in the mask; nearest first.</summary>
        static int Cast(Vector2 origin, Vector2 half, float radius, Vector2 dir, RaycastHit2D[] results, float distance, int mask)
        {
            dir = dir.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D col in Colliders())
            {
                if ((mask & 1 << col.go.layer) == 0) continue;
                Vector2 c = col.Center, h = col.Extent;
                float t;
                if (col.Circle && half == Vector2.zero)
                {
                    float R = h.x + radius;
                    Vector2 m = origin - c;
                    float b = Vector2.Dot(m, dir), cc = Vector2.Dot(m, m) - R * R;
                    if (cc <= 0) t = 0;
                    else
                    {
                        float disc = b * b - cc;
                        if (disc < 0 || b > 0) continue;
                        t = -b - Mathf.Sqrt(disc);
                    }
                }
                else
                {
                    Vector2 H = h + half + new Vector2(radius, radius);
                    float tmin = 0, tmax = float.PositiveInfinity;
                    bool miss = false;
                    for (int k = 0; k < 2 && !miss; k++)
                    {
                        float o = k == 0 ? origin.x : origin.y, d = k == 0 ? dir.x : dir.y;
                        float lo = k == 0 ? c.x - H.x : c.y - H.y, hi = k == 0 ? c.x + H.x : c.y + H.y;
                        if (Mathf.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
                        float t1 = (lo - o) / d, t2 = (hi - o) / d;
                        if (t1 > t2) (t1, t2) = (t2, t1);
                        tmin = Mathf.Max(tmin, t1);
                        tmax = Mathf.Min(tmax, t2);
                        miss = tmin > tmax;
                    }
                    if (miss) continue;
                    t = tmin;
                }
                if (t > distance) continue;
                hits.Add(new RaycastHit2D
                {
                    collider = col, distance = t,
                    fraction = float.IsInfinity(distance) || distance == 0 ? 0 : t / distance
                });
            }
            int count = Math.Min(hits.Count, results.Length);
            hits.OrderBy(x => x.distance).Take(count).ToList().CopyTo(results);
            return count;
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, Vector2.zero, 0, direction, results, distance, layerMask);
        /// <summary>The box does not turn: angle is not used.</summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, size / 2, 0, direction, results, distance, layerMask);
        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, Vector2.zero, radius, direction, results, distance, layerMask);
    }
}
