// Stand-in for Unity's engine API: physics (not simulated). Rigidbody holds values; colliders answer raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyInterpolation { None, Interpolate }
    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Only the three position freezes exist here, while Unity's enum also has None, the
        /// rotation freezes and the combined values.
        /// </summary>
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Velocity changes at once by force divided by mass times the fixed step, and nothing ever
        /// integrates it, whereas Unity applies the force during its next physics step and moves
        /// the body.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // Distance along a unit ray to this collider's surface; null when missed or when the ray starts inside.
        internal virtual float? Hit(Vector3 o, Vector3 d, out Vector3 normal)
        {
            var b = bounds;
            return RayBox(o, d, b.min, b.max, out normal);
        }

        internal static float? RayBox(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out Vector3 normal)
        {
            normal = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return null; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return null;
            }
            if (tmin < 0f || axis < 0) return null;
            var n = Vector3.zero; n[axis] = d[axis] > 0 ? -1f : 1f;
            normal = n;
            return tmin;
        }

        internal static float? RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out Vector3 normal)
        {
            normal = Vector3.zero;
            var m = o - c;
            float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (cc <= 0f) return null;
            if (b > 0f) return null;
            float disc = b * b - cc;
            if (disc < 0f) return null;
            float t = -b - (float)Math.Sqrt(disc);
            normal = (o + d * t - c).normalized;
            return t;
        }

        static float MaxAbs(Vector3 v) => Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
        internal float ScaleMax => MaxAbs(transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var sz = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), sz);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds { get { float r = radius * ScaleMax; return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r); } }
        internal override float? Hit(Vector3 o, Vector3 d, out Vector3 normal) =>
            RaySphere(o, d, transform.TransformPoint(center), radius * ScaleMax, out normal);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            var s = transform.lossyScale;
            float along = Math.Abs(s[direction]);
            float across = Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
            r = radius * across;
            float half = Math.Max(height * along / 2f - r, 0f);
            var axis = Vector3.zero; axis[direction] = 1f;
            var c = transform.TransformPoint(center);
            var w = transform.rotation * axis * half;
            a = c - w; b = c + w;
        }
        public override Bounds bounds
        {
            get { Segment(out var a, out var b, out var r); var bb = new Bounds(a, Vector3.one * 2f * r); bb.Encapsulate(b - Vector3.one * r); bb.Encapsulate(b + Vector3.one * r); return bb; }
        }
        internal override float? Hit(Vector3 o, Vector3 d, out Vector3 normal)
        {
            Segment(out var a, out var b, out var r);
            normal = Vector3.zero;
            // march: nearest hit of the swept sphere, found by testing the two end spheres and the cylinder.
            float? best = null;
            var ab = b - a; float len2 = ab.sqrMagnitude;
            var start = len2 > 0 ? a + ab * Mathf.Clamp01(Vector3.Dot(o - a, ab) / len2) : a;
            if ((o - start).sqrMagnitude <= r * r) return null;
            foreach (var c in new[] { a, b })
            {
                var t = RaySphere(o, d, c, r, out var n);
                if (t != null && (best == null || t < best)) { best = t; normal = n; }
            }
            if (len2 > 0)
            {
                var axis = ab / (float)Math.Sqrt(len2);
                var od = o - a; var dp = d - axis * Vector3.Dot(d, axis); var op = od - axis * Vector3.Dot(od, axis);
                float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(dp, op), qc = op.sqrMagnitude - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-9f && disc >= 0f)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                    var p = o + d * t; float k = Vector3.Dot(p - a, axis);
                    if (t >= 0f && k >= 0f && k * k <= len2 && (best == null || t < best))
                    {
                        best = t; var onAxis = a + axis * k; normal = (p - onAxis).normalized;
                    }
                }
            }
            return best;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
            collider = other != null ? other.GetComponent<Collider>() : null;
            // Contacts are always empty here, while a Collision that Unity reports carries the
            // contact points.
            contacts = new ContactPoint[0];
        }
        public GameObject gameObject { get; }
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        // Pairs given to IgnoreCollision (recorded only).
        public static readonly List<(Collider a, Collider b)> IgnoredPairs = new List<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b) => IgnoreCollision(a, b, true);
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            IgnoredPairs.RemoveAll(p => (p.a == a && p.b == b) || (p.a == b && p.b == a));
            if (ignore) IgnoredPairs.Add((a, b));
        }
        public static bool GetIgnoreCollision(Collider a, Collider b) => IgnoredPairs.Exists(p => (p.a == a && p.b == b) || (p.a == b && p.b == a));
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            var all = Cast(origin, direction, maxDistance, layerMask);
            hit = all.Count > 0 ? all[0] : default;
            return all.Count > 0;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) =>
            Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            var d = direction.normalized;
            if (d.sqrMagnitude == 0f) return hits;
            foreach (var go in Scene.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.comps)
                {
                    if (!(c is Collider col) || c.destroyed || !col.enabled) continue;
                    var t = col.Hit(origin, d, out var n);
                    if (t == null || t.Value > maxDistance) continue;
                    hits.Add(new RaycastHit { collider = col, distance = t.Value, point = origin + d * t.Value, normal = n });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        internal static void Reset()
        {
            IgnoredPairs.Clear();
        }
    }
}
