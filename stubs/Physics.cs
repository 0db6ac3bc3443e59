// Stand-in for the game engine (Unity): plain physics. Colliders are boxes turned by their object's
// yaw; a Rigidbody moves by its velocity, falls unless a solid collider holds it up, and trigger
// overlaps send OnTriggerEnter/OnTriggerExit to both objects' scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;
        public Vector3 center;

        internal abstract Vector3 Extents { get; }

        internal Vector3 Centre
        {
            get { return transform.position + Vector3.TurnYaw(center, transform.WorldYaw); }
        }

        /// <summary>Half sizes in world axes after the object's yaw.</summary>
        internal Vector3 HalfSize
        {
            // Only the world yaw turns the box here; the transform's scale, pitch and roll are
            // ignored, unlike Unity, where a collider follows the object's full rotation and
            // scale.
            get
            {
                Vector3 e = Extents;
                double r = transform.WorldYaw * Math.PI / 180.0;
                float c = Math.Abs((float)Math.Cos(r)), s = Math.Abs((float)Math.Sin(r));
                return new Vector3(c * e.x + s * e.z, e.y, s * e.x + c * e.z);
            }
        }

        internal bool Live { get { return !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is handled as a cube of side 2 × radius in this stub, so its corners overlap
        /// and stop rays that Unity's true sphere would miss.
        /// </summary>
        internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static readonly Dictionary<Collider, HashSet<Collider>> touching = new Dictionary<Collider, HashSet<Collider>>();

        internal static void Reset() { touching.Clear(); }

        private static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            }
            return list;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.Centre - b.Centre, ha = a.HalfSize, hb = b.HalfSize;
            return Math.Abs(d.x) < ha.x + hb.x && Math.Abs(d.y) < ha.y + hb.y && Math.Abs(d.z) < ha.z + hb.z;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            // Each body is tested only against colliders whose object has no Rigidbody, so two
            // Rigidbodies never hold each other up or fire triggers on each other, unlike Unity.
            List<Collider> all = Live<Collider>();
            var fixedOnes = all.FindAll(c => c.GetComponent<Rigidbody>() == null);
            foreach (Rigidbody rb in Live<Rigidbody>())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                Collider body = rb.GetComponent<Collider>();
                if (body == null) continue;
                if (!body.isTrigger) HoldUp(rb, body, fixedOnes);
                Touch(body, fixedOnes);
            }
        }

        private static void HoldUp(Rigidbody rb, Collider body, List<Collider> fixedOnes)
        {
            foreach (Collider ground in fixedOnes)
            {
                if (ground.isTrigger || !ground.Live || !Overlap(body, ground)) continue;
                float top = ground.Centre.y + ground.HalfSize.y;
                // A body is only lifted onto a top face, and only when its centre is at or above
                // that face; overlaps from the side or from below are left as they are, where
                // Unity would push the bodies apart.
                if (body.Centre.y < top) continue;
                rb.transform.position += Vector3.up * (top - (body.Centre.y - body.HalfSize.y));
                if (rb.velocity.y < 0f) rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            }
        }

        private static void Touch(Collider body, List<Collider> fixedOnes)
        {
            if (!touching.TryGetValue(body, out HashSet<Collider> before))
            {
                before = new HashSet<Collider>();
                touching[body] = before;
            }
            var now = new HashSet<Collider>();
            foreach (Collider other in fixedOnes)
            {
                if ((other.isTrigger || body.isTrigger) && other.Live && body.Live && Overlap(body, other)) now.Add(other);
            }
            foreach (Collider other in now)
            {
                if (!before.Contains(other)) Tell(body, other, "OnTriggerEnter");
            }
            foreach (Collider other in before)
            {
                if (!now.Contains(other) && other.Live && body.Live) Tell(body, other, "OnTriggerExit");
            }
            touching[body] = now;
        }

        private static void Tell(Collider body, Collider other, string message)
        {
            foreach (MonoBehaviour mb in body.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, other);
            foreach (MonoBehaviour mb in other.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, body);
        }

        /// <summary>The nearest active collider on the masked layers along the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // An origin inside a box counts here as a hit at distance 0, whereas Unity's Raycast
            // does not detect colliders that contain the origin.
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Live<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 lo = c.Centre - c.HalfSize, hi = c.Centre + c.HalfSize;
                float near = 0f, far = maxDistance;
                if (!Slab(origin.x, dir.x, lo.x, hi.x, ref near, ref far)) continue;
                if (!Slab(origin.y, dir.y, lo.y, hi.y, ref near, ref far)) continue;
                if (!Slab(origin.z, dir.z, lo.z, hi.z, ref near, ref far)) continue;
                if (near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, distance = near, point = origin + dir * near };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            near = Math.Max(near, t1);
            far = Math.Min(far, t2);
            return near <= far;
        }
    }
}
