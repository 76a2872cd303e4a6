/*
 * Part of the engine stand-in: 2D physics with gravity and a simple collision response. Bodies
 * move by their velocity on each fixed step; a body with gravity is pushed out of solid colliders.
 * Colliders are world axis-aligned boxes, and contacts between them send the trigger and collision
 * messages. OverlapCircleAll and Raycast use the same boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1f;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => Box(Corners().Select(p => transform.TransformPoint(p)));

        internal abstract IEnumerable<Vector3> Corners();

        private static Bounds Box(IEnumerable<Vector3> points)
        {
            Vector3[] p = points.ToArray();
            return new Bounds(new Vector3(p.Min(v => v.x), p.Min(v => v.y), 0), new Vector3(p.Max(v => v.x), p.Max(v => v.y), 0));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override IEnumerable<Vector3> Corners()
        {
            foreach (int sx in new[] { -1, 1 })
            {
                foreach (int sy in new[] { -1, 1 }) yield return offset + new Vector2(sx * size.x / 2, sy * size.y / 2);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override IEnumerable<Vector3> Corners() => new BoxCollider2D { size = new Vector2(2 * radius, 2 * radius), offset = offset }.Corners();
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        internal override IEnumerable<Vector3> Corners() => points.Select(p => (Vector3)(p + offset));
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) => collider = other;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        // Boxes this close count as touching, so a body resting on a collider stays in contact.
        private const float Skin = 1e-4f;

        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Colliders() =>
            Engine.ActiveComponents<Collider2D>().Where(c => c.enabled).OrderBy(c => c.id).ToList();

        // Whether the boxes overlap once each is grown by margin; Skin makes touching boxes count.
        private static bool Overlap(Bounds a, Bounds b, float margin = Skin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Engine.ActiveComponents<Rigidbody2D>().ToList();
            foreach (Rigidbody2D body in bodies)
            {
                body.linearVelocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.linearVelocity * dt);
            }
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in bodies.Where(b => b.gravityScale != 0))
            {
                foreach (Collider2D own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                {
                    foreach (Collider2D other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                    {
                        PushOut(body, own, other);
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra || rb) && ra != rb && Overlap(a.bounds, b.bounds)) now.Add((a, b));
                }
            }
            foreach (var pair in now) Send(pair, contacts.Contains(pair) ? "Stay2D" : "Enter2D");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Send(pair, "Exit2D");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // Moves the body out of other along the axis of least overlap, away from other's centre,
        // and clears the part of its velocity that points into other.
        private static void PushOut(Rigidbody2D body, Collider2D own, Collider2D other)
        {
            Bounds a = own.bounds, b = other.bounds;
            if (!Overlap(a, b, 0)) return;
            var push = new Vector2(a.center.x < b.center.x ? b.min.x - a.max.x : b.max.x - a.min.x, a.center.y < b.center.y ? b.min.y - a.max.y : b.max.y - a.min.y);
            Vector2 velocity = body.linearVelocity;
            if (Math.Abs(push.x) < Math.Abs(push.y))
            {
                body.transform.position += new Vector3(push.x, 0, 0);
                if (velocity.x * push.x < 0) velocity.x = 0;
            }
            else
            {
                body.transform.position += new Vector3(0, push.y, 0);
                if (velocity.y * push.y < 0) velocity.y = 0;
            }
            body.linearVelocity = velocity;
        }

        // Triggers hear enter, stay and exit; solid contacts hear enter and exit. As in the engine,
        // these reach disabled scripts too.
        private static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            if (!trigger && phase == "Stay2D") return;
            foreach (var (own, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (!own || !other) continue;
                if (trigger) Engine.SendTo(own.gameObject, "OnTrigger" + phase, true, other);
                else Engine.SendTo(own.gameObject, "OnCollision" + phase, true, new Collision2D(other));
            }
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c =>
        {
            Bounds b = c.bounds;
            var nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
            return Vector2.Distance(nearest, point) <= radius;
        }).ToArray();

        // The nearest hit within distance on the mask's layers; a ray that starts inside a box hits it
        // at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                float enter = 0f, exit = distance;
                if (!Slab(origin.x, direction.x, b.min.x, b.max.x, ref enter, ref exit)) continue;
                if (!Slab(origin.y, direction.y, b.min.y, b.max.y, ref enter, ref exit)) continue;
                if (enter < bestT)
                {
                    bestT = enter;
                    best = new RaycastHit2D { collider = c, point = origin + direction * enter };
                }
            }
            return best;
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-8f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
