// Stand-in for the Unity engine's physics, kept plain: each fixed step a rigidbody moves by its
// velocity, with no gravity and no bounce. Colliders are world-space axis-aligned boxes. When two
// enabled colliders start to overlap and one has a rigidbody, both objects get OnTriggerEnter (if
// either is a trigger) or OnCollisionEnter; the pair fires again only after it has parted.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        /// <summary>
        /// useGravity and mass are stored but Step never reads them, so a body does not fall here,
        /// unlike Unity, where a body with useGravity set falls under gravity.
        /// </summary>
        public bool useGravity = true;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal abstract void Box(out Vector3 min, out Vector3 max);

        internal void Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            s = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
            min = c - s;
            max = c + s;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max) { Box(center, size, out min, out max); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// A sphere is tested as the box that encloses it, so its corners can overlap things that a
        /// Unity sphere collider would miss.
        /// </summary>
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Box(center, Vector3.one * (radius * 2f), out min, out max);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    // Only velocity moves a body here, and overlapping colliders are not pushed
                    // apart, unlike Unity, which resolves contacts.
                    if (c is Rigidbody body) body.transform.position += body.velocity * dt;
                    if (c is Collider collider && collider.enabled) colliders.Add(collider);
                }
            }
            int n = colliders.Count;
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                colliders[i].Box(out min[i], out max[i]);
                bodies[i] = colliders[i].attachedRigidbody;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(int, int)> entered = new List<(int, int)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (min[i].x >= max[j].x || min[j].x >= max[i].x || min[i].y >= max[j].y || min[j].y >= max[i].y
                        || min[i].z >= max[j].z || min[j].z >= max[i].z) continue;
                    now.Add((colliders[i], colliders[j]));
                    if (!touching.Contains((colliders[i], colliders[j]))) entered.Add((i, j));
                }
            touching.Clear();
            touching.UnionWith(now);
            // Only Enter messages are sent here, unlike Unity, which also sends Stay and Exit
            // messages for triggers and collisions.
            foreach ((int i, int j) in entered)
            {
                Collider a = colliders[i], b = colliders[j];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter", b);
                    Send(b.gameObject, "OnTriggerEnter", a);
                    continue;
                }
                Vector3 lo = new Vector3(System.Math.Max(min[i].x, min[j].x), System.Math.Max(min[i].y, min[j].y), System.Math.Max(min[i].z, min[j].z));
                Vector3 hi = new Vector3(System.Math.Min(max[i].x, max[j].x), System.Math.Min(max[i].y, max[j].y), System.Math.Min(max[i].z, max[j].z));
                ContactPoint[] contacts = { new ContactPoint { point = (lo + hi) * 0.5f } };
                Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b, contacts = contacts });
                Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a, contacts = contacts });
            }
        }

        static void Send(GameObject go, string message, object argument)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Host.Call(b, message, new[] { argument }, false);
        }
    }
}
