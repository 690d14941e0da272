// Stand-in for the Unity engine: plain physics. Colliders are shapes on the XZ plane with a height range;
// each fixed step finds overlapping pairs, sends trigger/collision messages and pushes dynamic bodies apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
    }

    /// <summary>
    /// Only marks a body as dynamic or kinematic, with its position constraints; unlike Unity there
    /// is no velocity, mass or gravity, so a body moves only when Physics.Step pushes it out of an
    /// overlap.
    /// </summary>
    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody => transform.GetComponentInParent<Rigidbody>();

        // Shape in world space: a circle (radius r) or, for boxes, a rectangle with axes u, v and half sizes hu, hv.
        internal Vector3 _c, _u, _v;
        internal float _r, _hu, _hv, _yMin, _yMax;
        internal bool _box;
        internal virtual void Shape() { }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override void Shape()
        {
            var s = transform.lossyScale;
            _c = transform.TransformPoint(center);
            _r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            _yMin = _c.y - _r; _yMax = _c.y + _r; _box = false;
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        /// <summary>
        /// Treats the capsule as upright along local Y and ignores the object's rotation, whereas
        /// Unity also lets the capsule lie along X or Z through its direction setting and turns it
        /// with the transform.
        /// </summary>
        internal override void Shape()
        {
            var s = transform.lossyScale;
            _c = transform.TransformPoint(center);
            _r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            var h = Math.Max(height * Math.Abs(s.y) / 2, _r);
            _yMin = _c.y - h; _yMax = _c.y + h; _box = false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Only the box's turn about Y counts, since both axes are flattened onto XZ, so a tilted
        /// box keeps an upright height band, unlike Unity's fully oriented box.
        /// </summary>
        internal override void Shape()
        {
            var s = transform.lossyScale;
            _c = transform.TransformPoint(center);
            _u = Flat(transform.rotation * Vector3.right); _v = Flat(transform.rotation * Vector3.forward);
            _hu = Math.Abs(size.x * s.x) / 2; _hv = Math.Abs(size.z * s.z) / 2;
            var h = Math.Abs(size.y * s.y) / 2;
            _yMin = _c.y - h; _yMax = _c.y + h; _box = true;
        }
        static Vector3 Flat(Vector3 d) { d.y = 0; return d == Vector3.zero ? Vector3.right : d.normalized; }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> _last = new HashSet<(Collider, Collider)>();
        static HashSet<(int, int)> _ignored = new HashSet<(int, int)>();
        internal static void Reset() { _last.Clear(); _ignored.Clear(); }

        /// <summary>The layer collision matrix of the project settings: colliders on these two layers meet nothing.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { _ignored.Add((layer1, layer2)); _ignored.Add((layer2, layer1)); }

        static List<Collider> Colliders() => Engine.Live.Where(g => g.activeInHierarchy)
            .SelectMany(g => g._comps.OfType<Collider>()).Where(c => c.enabled && !c._destroyed).ToList();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var probe = new SphereCollider { _c = position, _r = radius, _yMin = position.y - radius, _yMax = position.y + radius };
            return Colliders().Where(c => { c.Shape(); return Overlap(c, probe, out _, out _); }).ToArray();
        }

        // One physics pass, after each FixedUpdate step.
        internal static void Step()
        {
            var all = Colliders();
            foreach (var c in all) c.Shape();
            var rbs = all.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = rbs[a], rb = rbs[b];
                    if (ra == null && rb == null || ra != null && ra == rb || _ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!Overlap(a, b, out var n, out var depth)) continue;
                    now.Add((a, b));
                    bool entered = !_last.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        var msg = entered ? "OnTriggerEnter" : "OnTriggerStay";
                        Deliver(a, msg, b); Deliver(b, msg, a);
                        continue;
                    }
                    bool da = Dynamic(ra), db = Dynamic(rb);
                    if (!da && !db) continue;
                    var msgC = entered ? "OnCollisionEnter" : "OnCollisionStay";
                    var p = new Vector3(b._c.x, (Math.Max(a._yMin, b._yMin) + Math.Min(a._yMax, b._yMax)) / 2, b._c.z) + n * Radius(b, n);
                    Deliver(a, msgC, Hit(b, p, n)); Deliver(b, msgC, Hit(a, p, -n));
                    if (Movable(ra) && Movable(rb)) { Push(ra, n * (depth / 2)); Push(rb, n * (-depth / 2)); }
                    else if (Movable(ra)) Push(ra, n * depth);
                    else if (Movable(rb)) Push(rb, -n * depth);
                }
            foreach (var (a, b) in _last)
                if (!now.Contains((a, b)) && Alive(a) && Alive(b))
                {
                    if (a.isTrigger || b.isTrigger) { Deliver(a, "OnTriggerExit", b); Deliver(b, "OnTriggerExit", a); }
                    else if (Dynamic(a.attachedRigidbody) || Dynamic(b.attachedRigidbody))
                    { Deliver(a, "OnCollisionExit", Hit(b, b._c, Vector3.zero)); Deliver(b, "OnCollisionExit", Hit(a, a._c, Vector3.zero)); }
                }
            _last = now;
        }

        static bool Alive(Collider c) => !c._destroyed && c.enabled && c.gameObject.activeInHierarchy;
        static bool Dynamic(Rigidbody r) => r != null && !r.isKinematic;
        /// <summary>
        /// A body counts as fixed only when all three position axes are frozen; freezing one or two
        /// axes does not stop Push moving it along them, whereas Unity holds each frozen axis on
        /// its own.
        /// </summary>
        static bool Movable(Rigidbody r) => Dynamic(r) && (r.constraints & RigidbodyConstraints.FreezePosition) != RigidbodyConstraints.FreezePosition;
        static void Push(Rigidbody r, Vector3 d) => r.transform.position += d;
        static float Radius(Collider c, Vector3 n) => c._box ? Math.Abs(Vector3.Dot(n, c._u)) * c._hu + Math.Abs(Vector3.Dot(n, c._v)) * c._hv : c._r;
        static Collision Hit(Collider other, Vector3 point, Vector3 normal) =>
            new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };

        // Messages go to the collider's object and, if different, to its Rigidbody's object.
        static void Deliver(Collider c, string message, object arg)
        {
            var rbGo = c.attachedRigidbody?.gameObject;
            foreach (var comp in c.gameObject._comps.ToArray()) if (comp is MonoBehaviour) Engine.Send(comp, message, arg, true);
            if (rbGo != null && rbGo != c.gameObject)
                foreach (var comp in rbGo._comps.ToArray()) if (comp is MonoBehaviour) Engine.Send(comp, message, arg, true);
        }

        // Tests two shapes; n is the XZ normal pointing from b toward a, depth how far they overlap.
        static bool Overlap(Collider a, Collider b, out Vector3 n, out float depth)
        {
            n = Vector3.zero; depth = 0;
            if (a._yMax < b._yMin || b._yMax < a._yMin) return false;
            if (!a._box && !b._box)
            {
                var d = new Vector3(a._c.x - b._c.x, 0, a._c.z - b._c.z);
                var m = d.magnitude;
                depth = a._r + b._r - m;
                n = m > 1e-5f ? d / m : Vector3.forward;
                return depth > 0;
            }
            if (a._box && b._box)
            {
                depth = float.MaxValue;
                foreach (var axis in new[] { a._u, a._v, b._u, b._v })
                {
                    var d = Vector3.Dot(new Vector3(a._c.x - b._c.x, 0, a._c.z - b._c.z), axis);
                    var o = Radius(a, axis) + Radius(b, axis) - Math.Abs(d);
                    if (o <= 0) return false;
                    if (o < depth) { depth = o; n = d >= 0 ? axis : -axis; }
                }
                return true;
            }
            bool flip = a._box;
            Collider box = flip ? a : b, circle = flip ? b : a;
            var rel = new Vector3(circle._c.x - box._c.x, 0, circle._c.z - box._c.z);
            float lu = Vector3.Dot(rel, box._u), lv = Vector3.Dot(rel, box._v);
            float cu = Mathf.Clamp(lu, -box._hu, box._hu), cv = Mathf.Clamp(lv, -box._hv, box._hv);
            if (cu == lu && cv == lv) // circle centre inside the box: leave by the nearest side
            {
                float pu = box._hu - Math.Abs(lu), pv = box._hv - Math.Abs(lv);
                if (pu < pv) { n = box._u * Mathf.Sign(lu); depth = pu + circle._r; }
                else { n = box._v * Mathf.Sign(lv); depth = pv + circle._r; }
            }
            else
            {
                var off = rel - (box._u * cu + box._v * cv);
                var m = off.magnitude;
                depth = circle._r - m;
                if (depth <= 0) return false;
                n = off / m;
            }
            if (flip) n = -n;
            return true;
        }
    }
}
