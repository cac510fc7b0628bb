// Stand-in for Unity's 2D physics: bodies move by their velocity each fixed step, colliders are
// axis-aligned circles and boxes, overlaps are found on request and trigger messages are sent.
// No gravity, no collision response, no rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 center => (Vector2)transform.position + offset;
        internal virtual Vector2 halfSize => Vector2.zero;
        internal virtual float radius2D => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float radius2D => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 halfSize => size / 2;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Overlap(point, Vector2.zero, radius, layerMask);

        /// <summary>The angle is ignored.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1) =>
            Overlap(point, size / 2, 0, layerMask);

        private static Collider2D[] Overlap(Vector2 point, Vector2 halfSize, float radius, int layerMask) =>
            Engine.Live<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 &&
                Overlaps(point, halfSize, radius, c.center, c.halfSize, c.radius2D)).ToArray();


        /// <summary>Each shape is a box grown by a radius: a circle has no box, a box no radius.</summary>
        private static bool Overlaps(Vector2 centerA, Vector2 halfA, float radiusA, Vector2 centerB, Vector2 halfB, float radiusB)
        {
            float dx = Math.Max(0, Math.Abs(centerA.x - centerB.x) - halfA.x - halfB.x);
            float dy = Math.Max(0, Math.Abs(centerA.y - centerB.y) - halfA.y - halfB.y);
            return dx * dx + dy * dy <= (radiusA + radiusB) * (radiusA + radiusB);
        }

        /// <summary>
        /// Moves the bodies, then sends OnTriggerEnter2D for pairs that start overlapping and
        /// OnTriggerExit2D for pairs that stop, or whose other side was deactivated or destroyed.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.Live<Rigidbody2D>())
                if (!body.isKinematic) body.transform.position += (Vector3)(body.velocity * deltaTime);

            var colliders = Engine.Live<Collider2D>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject &&
                        Overlaps(a.center, a.halfSize, a.radius2D, b.center, b.halfSize, b.radius2D))
                        touching.Add((a, b));
                }
            var previous = contacts;
            contacts = touching;
            foreach (var (a, b) in touching.Except(previous)) Message("OnTriggerEnter2D", a, b);
            foreach (var (a, b) in previous.Except(touching)) Message("OnTriggerExit2D", a, b);
        }

        private static void Message(string message, Collider2D a, Collider2D b)
        {
            Engine.SendAll(a.gameObject, message, b);
            Engine.SendAll(b.gameObject, message, a);
        }
    }
}
