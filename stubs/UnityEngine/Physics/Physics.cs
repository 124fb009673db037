// Stand-in for Unity's Physics, RaycastHit and Collision: gravity, Raycast and Linecast against the live colliders, and the
// fixed step the player loop runs: the wheels, then every live rigidbody integrated, then OnCollisionEnter for new overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        static HashSet<long> touching = new HashSet<long>();
        static List<KeyValuePair<Collider, Box>> frame;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask, null, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Cast(start, end - start, (end - start).magnitude, layerMask, null, out hitInfo);
        }

        // The nearest live collider the ray enters within maxDistance, leaving out the ones skip names.
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Func<Collider, bool> skip, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = maxDistance;
            foreach (KeyValuePair<Collider, Box> shape in frame ?? Shapes(Collider.Live()))
            {
                Collider c = shape.Key;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!shape.Value.Ray(origin, dir, best, out float d, out Vector3 n) || skip != null && skip(c)) continue;
                best = d;
                hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
            }
            return hitInfo.collider != null;
        }

        static List<KeyValuePair<Collider, Box>> Shapes(IEnumerable<Collider> colliders)
        {
            return colliders.Where(c => c.Solid).Select(c => new KeyValuePair<Collider, Box>(c, c.WorldBox())).ToList();
        }

        // The boxes are worked out once for the wheels' rays, then again for what the moving bodies carry.
        internal static void Simulate(float dt)
        {
            Collider[] colliders = Collider.Live();
            List<KeyValuePair<Collider, Collider>> entered;
            try
            {
                frame = Shapes(colliders);
                foreach (Collider c in colliders) if (c is WheelCollider w) w.Step(dt);
                Rigidbody[] bodies = Rigidbody.Live();
                foreach (Rigidbody rb in bodies) rb.Step(dt);
                // Overlaps found here are only reported: bodies are never pushed apart or stopped,
                // where Unity resolves the contact and moves them out of each other.
                entered = Contacts(bodies.Where(b => !b.isKinematic).ToArray());
            }
            finally { frame = null; }
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                Send(pair.Key, pair.Value);
                Send(pair.Value, pair.Key);
            }
        }

        // The pairs where a moving body's collider has started to overlap another collider; both sides get OnCollisionEnter.
        static List<KeyValuePair<Collider, Collider>> Contacts(Rigidbody[] bodies)
        {
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            HashSet<Collider> moved = new HashSet<Collider>(bodies.SelectMany(b => b.GetComponentsInChildren<Collider>()));
            // Trigger colliders are dropped from the contact test, so no OnTriggerEnter is sent,
            // and no OnCollisionStay or OnCollisionExit either, all of which Unity sends.
            List<KeyValuePair<Collider, Box>> shapes = frame.Where(s => !moved.Contains(s.Key)).Concat(Shapes(frame.Select(s => s.Key).Where(moved.Contains)))
                .Where(s => !s.Key.isTrigger).ToList();
            foreach (Rigidbody rb in bodies)
                foreach (KeyValuePair<Collider, Box> own in shapes.Where(s => moved.Contains(s.Key) && s.Key.attachedRigidbody == rb).ToArray())
                    foreach (KeyValuePair<Collider, Box> other in shapes)
                    {
                        if (other.Key == own.Key || !Box.Overlap(own.Value, other.Value) || other.Key.attachedRigidbody == rb) continue;
                        int a = own.Key.GetInstanceID(), b = other.Key.GetInstanceID();
                        long key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
                        if (now.Add(key) && !touching.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(own.Key, other.Key));
                    }
            touching = now;
            return entered;
        }

        static void Send(Collider to, Collider other)
        {
            if (to == null || other == null) return;
            Rigidbody rb = to.attachedRigidbody;
            GameObject receiver = rb != null ? rb.gameObject : to.gameObject;
            receiver.SendMessage("OnCollisionEnter", new Collision { collider = other }, SendMessageOptions.DontRequireReceiver);
        }
    }
}
