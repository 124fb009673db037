// Stand-in for Unity's CharacterController: a capsule (a box here) that Move walks through the world, stopping on what a ray
// finds below it or ahead of it.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override void Shape(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); }

        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            Box box = WorldBox();
            Vector3 flat = new Vector3(motion.x, 0f, motion.z);
            if (flat != Vector3.zero && Physics.Cast(box.center, flat, flat.magnitude + box.half.x, Physics.DefaultRaycastLayers, Own, out RaycastHit side))
            {
                flat = flat.normalized * Math.Max(0f, side.distance - box.half.x);
                flags |= CollisionFlags.Sides;
            }
            // Upward motion is never blocked and Above is never set here, where Unity stops the
            // controller at a ceiling and reports Above.
            float rise = motion.y;
            if (rise < 0f && Physics.Cast(box.center + flat, -Vector3.up, box.half.y - rise, Physics.DefaultRaycastLayers, Own, out RaycastHit below))
            {
                rise = Math.Min(0f, box.half.y - below.distance);
                flags |= CollisionFlags.Below;
            }
            transform.position += flat + new Vector3(0f, rise, 0f);
            return flags;
        }

        bool Own(Collider c) { return c == this || c.isTrigger; }
    }
}
