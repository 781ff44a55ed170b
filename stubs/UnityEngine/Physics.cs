// Stand-in for the Unity engine's 2D physics (UnityEngine): bodies moved in fixed steps with no
// gravity, circle colliders, trigger and collision messages, and ray casts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        [System.NonSerialized] Vector2 force;
        [System.NonSerialized] float torque;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public void AddForce(Vector2 f) { force += f; }
        public void AddTorque(float t) { torque += t; }

        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) { force = Vector2.zero; torque = 0f; return; }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += force / mass * dt;
                // Torque is divided by mass in this stub, whereas Unity divides it by the body's
                // rotational inertia.
                angularVelocity += torque / mass * dt * Mathf.Rad2Deg;
            }
            force = Vector2.zero;
            torque = 0f;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0f) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual float Radius { get { return 0f; } }
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        static List<Collider2D> Colliders()
        {
            return Host.Live<Collider2D>().Where(c => c.enabled && !c.destroyed).ToList();
        }

        /// <summary>Moves the bodies, then sends enter, stay and exit messages for the overlaps that began, lasted or ended.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Host.Live<Rigidbody2D>())
                if (!rb.destroyed) rb.Step(dt);
            List<Collider2D> all = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody2D ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    float r = a.WorldRadius + b.WorldRadius;
                    // Any two overlapping colliders count here, even when neither has a
                    // Rigidbody2D. Unity reports contacts only where a body is attached, and it
                    // pushes colliding bodies apart, which this stub never does.
                    if ((a.Center - b.Center).sqrMagnitude <= r * r) now.Add((a, b));
                }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> old in contacts.ToList())
                if (!now.Contains(old.Key))
                {
                    contacts.Remove(old.Key);
                    Send(old.Key.Item1, old.Key.Item2, old.Value ? "OnTriggerExit2D" : "OnCollisionExit2D");
                }
            foreach ((Collider2D, Collider2D) pair in now)
            {
                if (pair.Item1.destroyed || pair.Item2.destroyed) continue;
                if (contacts.TryGetValue(pair, out bool trigger))
                {
                    // OnCollisionStay2D is never sent in this stub, unlike Unity, which sends it
                    // on each step of a lasting collision.
                    if (trigger) Send(pair.Item1, pair.Item2, "OnTriggerStay2D");
                    continue;
                }
                trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                contacts[pair] = trigger;
                Send(pair.Item1, pair.Item2, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            }
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            if (!a.destroyed) a.gameObject.SendMessage(message, trigger ? b : new Collision2D { collider = b });
            if (!b.destroyed) b.gameObject.SendMessage(message, trigger ? a : new Collision2D { collider = a });
        }

        /// <summary>The nearest enabled collider on the ray within the distance whose layer is in the mask.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 m = origin - c.Center;
                float r = c.WorldRadius;
                float b = Vector2Dot(m, d), k = m.sqrMagnitude - r * r;
                float t;
                if (k <= 0f) t = 0f;
                else
                {
                    float disc = b * b - k;
                    if (b > 0f || disc < 0f) continue;
                    t = -b - Mathf.Sqrt(disc);
                }
                if (t <= distance && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }
        static float Vector2Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        internal static void Reset() { contacts.Clear(); }
    }
}
