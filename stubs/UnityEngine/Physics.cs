// Engine stand-in (not Unity): rigidbody motion, box contacts and ray casts, in fixed steps.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbodies take their pending forces and gravity once per step, and then every pair of
    /// enabled colliders is tested as axis-aligned boxes for enter and exit messages. Unlike Unity,
    /// ForceMode has no Impulse or VelocityChange, and no stay or collision-exit messages are ever
    /// sent. Overlapping bodies are never pushed apart.
    /// </summary>
    public enum ForceMode { Force, Acceleration }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Only three flags exist here. Unity also has X and Y position freezes, single-axis
        /// rotation freezes, FreezePosition and FreezeAll.
        /// </summary>
        None = 0, FreezePositionZ = 8, FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        internal Vector3 pendingAcceleration;
        internal Vector3 pendingTorque;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
            }
        }

        /// <summary>
        /// Here torque is divided by mass. Unity scales torque by the body's inertia tensor
        /// instead.
        /// </summary>
        public void AddTorque(Vector3 torque) { pendingTorque += torque / mass; }

        internal void Integrate(float dt)
        {
            velocity += (pendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity += pendingTorque * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotation) != 0) angularVelocity = Vector3.zero;
            transform.position += velocity * dt;
            transform.eulerAngles += angularVelocity * (dt * Mathf.Rad2Deg);
            pendingAcceleration = Vector3.zero;
            pendingTorque = Vector3.zero;
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        public virtual Bounds bounds { get { return new Bounds { min = transform.position, max = transform.position }; } }
    }

    /// <summary>A box of <c>size</c> around <c>center</c>, scaled by the transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // The box ignores the transform's rotation. Unity's bounds enclose the rotated
                // box.
                Vector3 scale = transform.lossyScale;
                Vector3 half = Vector3.Scale(size, scale) / 2;
                half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
                Vector3 c = transform.position + Vector3.Scale(center, scale);
                return new Bounds { min = c - half, max = c + half };
            }
        }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); _touching.Clear(); }

        static List<Collider> Colliders()
        {
            return Host.Active().SelectMany(g => g.GetComponents(typeof(Collider))).Cast<Collider>().Where(c => c.enabled).ToList();
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject g in Host.Active())
            {
                Rigidbody r = g.GetComponent<Rigidbody>();
                if (r != null) r.Integrate(dt);
            }
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (Overlap(a.bounds, b.bounds)) now.Add((a, b));
                }
            }
            HashSet<(Collider, Collider)> before = _touching;
            _touching = now;
            foreach ((Collider a, Collider b) in now.Where(p => !before.Contains(p)).ToList())
            {
                if (a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    Vector3 relative = Velocity(a) - Velocity(b);
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = relative, collider = b });
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = -relative, collider = a });
                }
            }
            foreach ((Collider a, Collider b) in before.Where(p => !now.Contains(p)).ToList())
            {
                if (!(a.isTrigger || b.isTrigger) || a.destroyed || b.destroyed || !a.enabled || !b.enabled) continue;
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                a.gameObject.SendMessage("OnTriggerExit", b);
                b.gameObject.SendMessage("OnTriggerExit", a);
            }
        }

        static Vector3 Velocity(Collider c)
        {
            Rigidbody r = c.attachedRigidbody;
            return r != null ? r.velocity : Vector3.zero;
        }

        /// <summary>The nearest enabled collider the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                float near = 0, far = float.MaxValue;
                // A ray that starts inside a box hits it here at distance 0. Unity's raycast does
                // not detect colliders that contain the ray's origin.
                if (!Slab(ray.origin.x, ray.direction.x, b.min.x, b.max.x, ref near, ref far)) continue;
                if (!Slab(ray.origin.y, ray.direction.y, b.min.y, b.max.y, ref near, ref far)) continue;
                if (!Slab(ray.origin.z, ray.direction.z, b.min.z, b.max.z, ref near, ref far)) continue;
                if (near < hit.distance) hit = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
            }
            return hit.collider != null;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (System.Math.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }
}
