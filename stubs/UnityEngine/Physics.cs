// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run here. Not Unity.
// Physics of plain axis-aligned boxes, rotation ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual (Vector3 min, Vector3 max) Box => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                scale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                Vector3 middle = transform.position + Vector3.Scale(center, scale), half = Vector3.Scale(size, scale) / 2;
                return (middle - half, middle + half);
            }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2;
        public float radius = 0.5f;

        public bool isGrounded { get; private set; }

        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 middle = transform.position + center, half = new Vector3(radius, height / 2, radius);
                return (middle - half, middle + half);
            }
        }

        public void Move(Vector3 motion)
        {
            var hits = new List<Collider>();
            isGrounded = false;
            // This stub moves the box in three separate straight sweeps, y then x then z, against
            // axis-aligned boxes. Unity moves a capsule with slope limit, step offset and skin
            // width. Each collider hit gets one OnControllerColliderHit after all the moving,
            // while Unity reports each contact as it happens.
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float moved = Physics.Sweep(this, axis, motion[axis], out Collider hit);
                if (hit != null)
                {
                    if (!hits.Contains(hit)) hits.Add(hit);
                    if (axis == 1 && motion.y < 0) isGrounded = true;
                }
                Vector3 position = transform.position;
                position[axis] += moved;
                transform.position = position;
            }
            foreach (Collider hit in hits)
            {
                Engine.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit { gameObject = hit.gameObject });
            }
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        internal Vector3 velocity, force;

        public void AddForce(Vector3 force) { this.force += force; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.Found().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, int skipAxis = -1)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != skipAxis && !(a.min[i] < b.max[i] && b.min[i] < a.max[i])) return false;
            }
            return true;
        }

        // How far the collider's box can go along one axis before it meets a non-trigger collider of another object.
        internal static float Sweep(Collider mover, int axis, float distance, out Collider hit)
        {
            hit = null;
            if (distance == 0) return 0;
            var box = mover.Box;
            foreach (Collider other in Colliders().Where(c => !c.isTrigger && c.gameObject != mover.gameObject))
            {
                var wall = other.Box;
                if (!Overlap(box, wall, axis)) continue;
                if (distance > 0 && wall.min[axis] >= box.max[axis] - 0.001f && wall.min[axis] < box.max[axis] + distance)
                {
                    distance = wall.min[axis] - box.max[axis];
                    hit = other;
                }
                if (distance < 0 && wall.max[axis] <= box.min[axis] + 0.001f && wall.max[axis] > box.min[axis] + distance)
                {
                    distance = wall.max[axis] - box.min[axis];
                    hit = other;
                }
            }
            return distance;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 ray = direction.normalized;
            float nearest = float.MaxValue;
            // Trigger colliders are always skipped here. In Unity a raycast hits triggers by
            // default, through Physics.queriesHitTriggers.
            foreach (Collider c in Colliders().Where(c => !c.isTrigger))
            {
                var box = c.Box;
                float enter = float.MinValue, leave = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (ray[i] == 0)
                    {
                        if (origin[i] < box.min[i] || origin[i] > box.max[i]) leave = float.MinValue;
                        continue;
                    }
                    float a = (box.min[i] - origin[i]) / ray[i], b = (box.max[i] - origin[i]) / ray[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (enter > 0 && enter <= leave && enter <= maxDistance && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = origin + ray * enter, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Found().SelectMany(g => g.components.OfType<Rigidbody>()).Where(r => !r.isKinematic).ToList())
            {
                // Bodies here get only gravity and added force, and a blocked axis just has its
                // velocity set to zero. Unity also applies drag, friction, bounce and rotation
                // from its collision response.
                body.velocity += (new Vector3(0, -9.81f, 0) + body.force / body.mass) * 0.02f;
                body.force = Vector3.zero;
                Collider own = body.GetComponent<Collider>();
                foreach (int axis in new[] { 1, 0, 2 })
                {
                    float moved = body.velocity[axis] * 0.02f;
                    Collider hit = null;
                    if (own != null && own.enabled && !own.isTrigger) moved = Sweep(own, axis, moved, out hit);
                    if (hit != null) body.velocity[axis] = 0;
                    Vector3 position = body.transform.position;
                    position[axis] += moved;
                    body.transform.position = position;
                }
            }

            List<Collider> colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any overlap between a trigger and another collider counts here. Unity sends
                    // trigger messages only when at least one of the two objects has a Rigidbody
                    // or a CharacterController. This stub also never sends OnTriggerStay.
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Overlap(a.Box, b.Box)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }
    }
}
