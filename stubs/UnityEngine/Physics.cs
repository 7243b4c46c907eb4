// Stand-in for UnityEngine's physics (not Unity's code): colliders, rigidbodies, box raycasts, a plain integration step with box contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Step moves each non-kinematic Rigidbody by its pending forces and gravity, then Contacts
    /// tests each body's own box against every other live BoxCollider, pushes solid overlaps apart
    /// and sends enter and exit messages by comparing with the pair set kept from the last step;
    /// Raycast tests the same boxes.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class PhysicMaterial : Object { public float bounciness { get; set; } }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        PhysicMaterial mat;
        // Like Unity, reading material gives this collider its own instance.
        public PhysicMaterial material { get => mat ?? (mat = new PhysicMaterial()); set => mat = value; }
        internal float Bounciness => mat == null ? 0f : mat.bounciness;
        internal bool Live => enabled && gameObject != null && gameObject.activeInHierarchy;
        internal virtual bool GetBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        // Axis-aligned world box: rotation is ignored.
        internal override bool GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(center, s), h = Vector3.Scale(size, s) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            min = c - h; max = c + h; return true;
        }
    }

    /// <summary>
    /// This carries only the other collider and its GameObject, while Unity's Collision also gives
    /// contact points, relative velocity and the rigidbody.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Collision(Collider other) { collider = other; gameObject = other.gameObject; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }


    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Step never applies angularVelocity, so bodies never turn here, unlike Unity.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        internal Vector3 pendingAcceleration;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Only BoxColliders can be hit here, while Unity's Raycast tests every kind of collider.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default;
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 d = direction.normalized;
            float best = distance; bool found = false;
            foreach (BoxCollider c in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.GetBox(out Vector3 min, out Vector3 max)) continue;
                float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity; int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float o = Get(origin, i), v = Get(d, i), lo = Get(min, i), hi = Get(max, i);
                    if (Math.Abs(v) < 1e-12f) { if (o < lo || o > hi) { tIn = float.PositiveInfinity; break; } continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tIn) { tIn = t1; axis = i; }
                    if (t2 < tOut) tOut = t2;
                }
                // A ray starting inside a box does not hit it, as in Unity.
                if (axis < 0 || tIn > tOut || tIn < 0 || tIn > best) continue;
                Vector3 n = Vector3.zero; Set(ref n, axis, Get(d, axis) > 0 ? -1f : 1f);
                best = tIn; found = true;
                hitInfo = new RaycastHit { point = origin + d * tIn, normal = n, distance = tIn, collider = c };
            }
            return found;
        }

        static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static void Set(ref Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; }

        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // Called by the frame loop once a frame before FixedUpdate.
        internal static void Step(float dt)
        {
            // Unity steps physics after FixedUpdate, so a force added in FixedUpdate moves a body
            // in that same step there but only in the next Step here.
            var bodies = Object.FindObjectsOfType(typeof(Rigidbody));
            foreach (Rigidbody b in bodies)
            {
                if (!b.isKinematic)
                {
                    b.velocity += (b.pendingAcceleration + (b.useGravity ? gravity : Vector3.zero)) * dt;
                    b.transform.position += b.velocity * dt;
                }
                b.pendingAcceleration = Vector3.zero;
            }
            Contacts(bodies);
        }

        // Box contacts of each body's own BoxCollider: triggers send OnTriggerEnter, solid boxes push a
        // non-kinematic body out along the shallowest axis (with sliding friction) and send OnCollisionEnter/Exit. The "2D UI" layer takes no part.
        static void Contacts(Object[] bodies)
        {
            var colliders = Object.FindObjectsOfType(typeof(BoxCollider));
            var now = new HashSet<(Collider, Collider)>();
            int ui = LayerMask.NameToLayer("2D UI");
            foreach (Rigidbody b in bodies)
            {
                BoxCollider mine = b.GetComponent<BoxCollider>();
                if (mine == null || !mine.Live || mine.gameObject.layer == ui) continue;
                foreach (BoxCollider other in colliders)
                {
                    if (other.gameObject == mine.gameObject || !other.Live || other.gameObject.layer == ui) continue;
                    bool trigger = mine.isTrigger || other.isTrigger;
                    if (!trigger && b.isKinematic) continue;
                    mine.GetBox(out Vector3 a0, out Vector3 a1); other.GetBox(out Vector3 b0, out Vector3 b1);
                    float depth = float.PositiveInfinity; int axis = 0; float sign = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = Get(b1, i) - Get(a0, i), down = Get(a1, i) - Get(b0, i);
                        if (up < -1e-3f || down < -1e-3f) { depth = float.NaN; break; }
                        if (up < depth) { depth = up; axis = i; sign = 1; }
                        if (down < depth) { depth = down; axis = i; sign = -1; }
                    }
                    if (float.IsNaN(depth)) continue;
                    var key = ((Collider)mine, (Collider)other);
                    now.Add(key);
                    bool fresh = !contacts.Contains(key);
                    if (trigger)
                    {
                        if (fresh) { Send(mine, "OnTriggerEnter", other); Send(other, "OnTriggerEnter", mine); }
                        continue;
                    }
                    if (depth > 0)
                    {
                        Vector3 p = b.transform.position; Set(ref p, axis, Get(p, axis) + sign * depth); b.transform.position = p;
                    }
                    Vector3 v = b.velocity; float vn = Get(v, axis) * sign;
                    if (vn < 0)
                    {
                        float e = (mine.Bounciness + other.Bounciness) * 0.5f, dvn = -vn * (1 + e);
                        Set(ref v, axis, -Get(v, axis) * e);
                        // Sliding friction (Unity's default dynamic friction, 0.6): the speed along the surface
                        // drops by at most 0.6 times the change of the speed into it.
                        for (int i = 0; i < 3; i++)
                            if (i != axis) Set(ref v, i, (Get(v, i) < 0 ? -1f : 1f) * Mathf.Max(0f, Mathf.Abs(Get(v, i)) - 0.6f * dvn));
                        b.velocity = v;
                    }
                    if (fresh) { Send(mine, "OnCollisionEnter", new Collision(other)); Send(other, "OnCollisionEnter", new Collision(mine)); }
                }
            }
            // Only OnTriggerEnter, OnCollisionEnter and OnCollisionExit are sent here; Unity also
            // sends OnTriggerExit, OnTriggerStay and OnCollisionStay.
            foreach (var key in contacts)
                if (!now.Contains(key) && key.Item1 != null && key.Item2 != null && !key.Item1.isTrigger && !key.Item2.isTrigger)
                { Send(key.Item1, "OnCollisionExit", new Collision(key.Item2)); Send(key.Item2, "OnCollisionExit", new Collision(key.Item1)); }
            contacts.Clear(); contacts.UnionWith(now);
        }

        static void Send(Collider to, string message, object arg)
        {
            if (to != null && to.gameObject != null) to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
