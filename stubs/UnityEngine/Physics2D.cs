/*
 * Stand-in for Unity's 2D physics, kept plain: non-kinematic bodies without a parent move by their
 * velocity each frame; colliders are boxes (a circle by its radius) scaled with the transform.
 * When a pair, one of them with a Rigidbody2D, starts to overlap, both objects get
 * OnTriggerEnter2D if either is a trigger; otherwise a non-kinematic body is pushed out and its
 * velocity reflected on the axis of least overlap, and both get OnCollisionEnter2D.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 Extents => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Extents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Extents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
                return new Vector2(r, r);
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;

        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        /// <summary>One number a name, given in the order that names are first asked for.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = layers.Count + 8;
            return layer;
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        internal static void Reset()
        {
            ignoredLayers.Clear();
            touching.Clear();
        }

        internal static void Simulate()
        {
            // Bodies move only by their velocity, with no gravity, drag or mass, unlike Unity's
            // Rigidbody2D, which falls under gravity by default.
            foreach (Rigidbody2D body in Engine.FindAll<Rigidbody2D>())
                if (!body.isKinematic && body.transform.parent is null)
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            List<Collider2D> colliders = Engine.FindAll<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isActiveAndEnabled || !b.isActiveAndEnabled)
                        continue;
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    if (bodyA is null && bodyB is null || ReferenceEquals(a.gameObject, b.gameObject))
                        continue;
                    int layerA = a.gameObject.layer, layerB = b.gameObject.layer;
                    if (ignoredLayers.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB))))
                        continue;
                    if (!Overlap(a, b, out Vector2 depth))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        Enter(a, bodyA, b, bodyB, depth);
                }
            // Only the start of an overlap sends a message; Unity also sends Stay and Exit
            // messages, which never come here.
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b, out Vector2 depth)
        {
            Vector2 distance = a.transform.position - b.transform.position, extentsA = a.Extents, extentsB = b.Extents;
            depth = new Vector2(extentsA.x + extentsB.x - Math.Abs(distance.x), extentsA.y + extentsB.y - Math.Abs(distance.y));
            return depth.x > 0 && depth.y > 0;
        }

        static void Enter(Collider2D a, Rigidbody2D bodyA, Collider2D b, Rigidbody2D bodyB, Vector2 depth)
        {
            if (a.isTrigger || b.isTrigger)
            {
                SendAll(a.gameObject, "OnTriggerEnter2D", b);
                SendAll(b.gameObject, "OnTriggerEnter2D", a);
                return;
            }
            bool aMoves = bodyA != null && !bodyA.isKinematic, bMoves = bodyB != null && !bodyB.isKinematic;
            if (!aMoves && !bMoves)
                return;
            if (aMoves)
                Bounce(bodyA, b, depth);
            else
                Bounce(bodyB, a, depth);
            SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
            SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
        }

        /// <summary>Pushes the body out of the other collider and reflects the velocity that points into it.</summary>
        static void Bounce(Rigidbody2D body, Collider2D other, Vector2 depth)
        {
            Vector3 from = body.transform.position - other.transform.position;
            if (depth.x < depth.y)
            {
                float side = from.x >= 0 ? 1 : -1;
                body.transform.position += new Vector3(side * depth.x, 0);
                if (body.velocity.x * side < 0)
                    body.velocity.x = -body.velocity.x;
            }
            else
            {
                float side = from.y >= 0 ? 1 : -1;
                body.transform.position += new Vector3(0, side * depth.y);
                if (body.velocity.y * side < 0)
                    body.velocity.y = -body.velocity.y;
            }
        }

        static void SendAll(GameObject target, string message, object argument)
        {
            foreach (Component component in target.components.ToArray())
                if (component is MonoBehaviour behaviour && behaviour.isActiveAndEnabled)
                    Engine.Call(behaviour, message, argument);
        }
    }
}
