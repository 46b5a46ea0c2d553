// Stand-in for the engine's physics, plainly: rigidbodies move by their velocity, overlapping colliders trigger, rays hit the nearest collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // A body of unit mass: a force acts over the fixed step, an impulse at once.
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Bounds bounds => WorldBounds();
        internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            var b = bounds;
            return new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
        }
        internal float Radius() => this is SphereCollider s ? s.radius * MaxScale() : this is CharacterController c ? c.radius * MaxScale() : -1;
        internal float MaxScale() { var s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Vector3.one * (2 * Radius()));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds WorldBounds()
        {
            var s = transform.lossyScale;
            return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        public Vector3 center;
        internal override Bounds WorldBounds()
        {
            float r = Radius();
            return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, Math.Max(height * MaxScale(), 2 * r), 2 * r));
        }
        public CollisionFlags Move(Vector3 motion)
        {
            // The object moves the full distance straight through colliders and the call always
            // returns None, unlike Unity, which slides along colliders and reports the sides
            // touched.
            transform.position += motion;
            return CollisionFlags.None;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

        static bool Live(Collider c) => c && c.enabled && c.gameObject.active;
        static List<Collider> All() => Engine.Scene.Where(g => g.active && !g.destroyed).SelectMany(g => g.components.OfType<Collider>()).Where(Live).ToList();

        static bool Overlap(Collider a, Collider b)
        {
            float ra = a.Radius(), rb = b.Radius();
            Bounds ba = a.bounds, bb = b.bounds;
            if (ra >= 0 && rb >= 0) return (ba.center - bb.center).sqrMagnitude <= (ra + rb) * (ra + rb);
            if (ra >= 0 || rb >= 0)
            {
                var sphere = ra >= 0 ? ba : bb; var box = ra >= 0 ? bb : ba; float r = Math.Max(ra, rb);
                var p = sphere.center;
                var q = new Vector3(Math.Clamp(p.x, box.min.x, box.max.x), Math.Clamp(p.y, box.min.y, box.max.y), Math.Clamp(p.z, box.min.z, box.max.z));
                return (p - q).sqrMagnitude <= r * r;
            }
            return ba.Intersects(bb);
        }

        internal static void Simulate(float dt)
        {
            // There is no gravity, drag or collision response here, so a body only drifts by its
            // velocity, unlike a Unity Rigidbody, which falls by default.
            foreach (var body in Engine.Scene.Where(g => g.active && !g.destroyed).Select(g => g.rigidbody).Where(r => r && !r.isKinematic).ToList())
                body.transform.position += body.velocity * dt;

            var all = All();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // No Rigidbody is required here, while Unity sends trigger messages only if
                    // one side has a Rigidbody or CharacterController.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                }
            foreach (var pair in now)
            {
                var msg = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(pair, msg);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static void Notify((Collider a, Collider b) pair, string msg)
        {
            // Enter and stay need both colliders live; the first side's handler may end the second.
            bool exit = msg == "OnTriggerExit";
            if (!exit && !(Live(pair.a) && Live(pair.b))) return;
            Engine.Send(pair.a.gameObject, msg, pair.b);
            if (exit || Live(pair.b)) Engine.Send(pair.b.gameObject, msg, pair.a);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = default;
            float best = distance;
            bool found = false;
            foreach (var c in All())
            {
                if (!Hit(ray, c, out float t) || t > best) continue;
                best = t; found = true;
                // The hit's normal stays zero here, whereas Unity fills it in.
                hit = new RaycastHit { collider = c, transform = c.transform, point = ray.GetPoint(t), distance = t };
            }
            return found;
        }

        static bool Hit(Ray ray, Collider c, out float t)
        {
            t = 0;
            var b = c.bounds;
            float r = c.Radius();
            // A ray that starts inside a collider hits it here, at the far side of a sphere or at
            // distance 0 for a box, while Unity skips colliders that contain the origin.
            if (r >= 0 && c is SphereCollider)
            {
                var oc = ray.origin - b.center;
                float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
                if (disc < 0) return false;
                float s = MathF.Sqrt(disc);
                t = -bq - s >= 0 ? -bq - s : -bq + s;
                return t >= 0;
            }
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Axis(b.min, i), hi = Axis(b.max, i);
                if (Math.Abs(d) < 1e-9) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }
}
