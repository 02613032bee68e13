// Stand-in for the Unity engine's physics (UnityEngine): Rigidbody, colliders, Collision and a plain step with overlap events and no contact response.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public class Rigidbody : Component
    {
        Vector3 force;

        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }

        /// <summary>
        /// Moves the transform at once, unlike Unity, where MovePosition takes effect during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 to) { transform.position = to; }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += force * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal Vector3 Center(Vector3 local) { return transform.TransformPoint(local); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float Radius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }
    }

    /// <summary>
    /// Collision here carries only the other collider; Unity's Collision also gives contact points,
    /// impulse and relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

        /// <summary>Moves the bodies, then tells both sides of each overlap that starts (Enter) or lasts (Stay).</summary>
        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.Integrate(dt);
            var colliders = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.enabled) colliders.Add(c);
            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider a = colliders[i];
                Rigidbody ra = a.attachedRigidbody;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider b = colliders[j];
                    Rigidbody rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynamic = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    if (!trigger && !dynamic) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool entered = !touching.Contains((a, b));
                    if (trigger)
                    {
                        // Triggers get only OnTriggerEnter in this stub, and colliding pairs never
                        // get OnCollisionExit; Unity also sends OnTriggerStay each step while they
                        // overlap, and OnTriggerExit and OnCollisionExit when they part.
                        if (!entered) continue;
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
                        Tell(a, message, new Collision { collider = b });
                        Tell(b, message, new Collision { collider = a });
                    }
                }
            }
            touching = now;
        }

        static void Tell(Collider to, string message, object other)
        {
            if (to.IsDead) return;
            foreach (var c in to.gameObject.components.ToArray()) PlayerLoop.Send(c, message, other);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider && b is SphereCollider) return Overlap(b, a);
            if (a is SphereCollider sa)
            {
                Vector3 ca = sa.Center(sa.center);
                if (b is SphereCollider sb) return Vector3.Distance(ca, sb.Center(sb.center)) < sa.Radius() + sb.Radius();
                var box = (BoxCollider)b;
                Vector3 local = Quaternion.Inverse(box.transform.rotation) * (ca - box.Center(box.center));
                Vector3 h = box.HalfExtents();
                Vector3 nearest = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
                return Vector3.Distance(local, nearest) < sa.Radius();
            }
            var ba = (BoxCollider)a;
            var bb = (BoxCollider)b;
            Vector3 d = ba.Center(ba.center) - bb.Center(bb.center), ea = Extent(ba), eb = Extent(bb);
            // Compares the world-aligned boxes around both, so two turned boxes can count as
            // touching across a gap, where Unity tests the turned shapes themselves.
            return Mathf.Abs(d.x) < ea.x + eb.x && Mathf.Abs(d.y) < ea.y + eb.y && Mathf.Abs(d.z) < ea.z + eb.z;
        }

        /// <summary>Half size of the world-aligned box around a turned box.</summary>
        static Vector3 Extent(BoxCollider box)
        {
            Vector3 h = box.HalfExtents();
            Quaternion r = box.transform.rotation;
            Vector3 x = r * new Vector3(h.x, 0, 0), y = r * new Vector3(0, h.y, 0), z = r * new Vector3(0, 0, h.z);
            return new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
        }

        class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q) { return ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2); }
            public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
        }
    }
}
