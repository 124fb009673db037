// Stand-in for Unity's Collider, BoxCollider, SphereCollider and CapsuleCollider. Each live collider is a box in the world
// (a sphere or capsule as the box around it) that Physics casts rays against and tests for overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public bool enabled = true;
        public bool isTrigger;

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            all.Add(this);
        }

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        // The colliders in the scene that take part now: enabled, on an active object that is not an asset.
        internal static Collider[] Live()
        {
            all.RemoveAll(c => c.destroyed || c.gameObject.destroyed);
            return all.Where(c => c.enabled && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToArray();
        }

        // Whether rays and overlaps see it (a wheel only casts its own ray).
        internal virtual bool Solid { get { return true; } }

        // The box in the collider's own space.
        internal virtual void Shape(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

        internal Box WorldBox()
        {
            Shape(out Vector3 c, out Vector3 s);
            Quaternion r = transform.rotation;
            Vector3 scale = transform.lossyScale;
            return new Box
            {
                center = transform.TransformPoint(c),
                x = r * Vector3.right, y = r * Vector3.up, z = r * Vector3.forward,
                half = new Vector3(Math.Abs(s.x * scale.x), Math.Abs(s.y * scale.y), Math.Abs(s.z * scale.z)) * 0.5f
            };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Shape(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void Shape(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2f); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override void Shape(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f, h = Math.Max(height, d);
            s = direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
        }
    }

    // A box in the world: its centre, its three unit axes and its half sizes along them.
    internal struct Box
    {
        public Vector3 center, x, y, z, half;

        Vector3 Axis(int i) { return i == 0 ? x : i == 1 ? y : z; }
        float Half(int i) { return i == 0 ? half.x : i == 1 ? half.y : half.z; }

        // The distance along a unit ray to where it enters the box, and the face's normal; a ray that starts inside misses, as in Unity.
        public bool Ray(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Vector3 p = origin - center;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = Axis(i);
                float o = Geometry.Dot(p, a), d = Geometry.Dot(dir, a), h = Half(i);
                inside &= Math.Abs(o) <= h;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (Math.Abs(o) > h) return false;
                    continue;
                }
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > enter) { enter = t1; normal = d > 0f ? -a : a; }
                exit = Math.Min(exit, t2);
            }
            if (inside || enter > exit || enter < 0f || enter > maxDistance) return false;
            distance = enter;
            return true;
        }

        // Separating axis test of two boxes.
        public static bool Overlap(Box a, Box b)
        {
            Vector3 t = b.center - a.center;
            float reach = a.half.magnitude + b.half.magnitude;
            if (t.sqrMagnitude > reach * reach) return false;
            List<Vector3> axes = new List<Vector3> { a.x, a.y, a.z, b.x, b.y, b.z };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 c = Vector3.Cross(a.Axis(i), b.Axis(j));
                    if (c.sqrMagnitude > 1e-8f) axes.Add(c.normalized);
                }
            foreach (Vector3 l in axes)
            {
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += Math.Abs(Geometry.Dot(a.Axis(i), l)) * a.Half(i);
                    rb += Math.Abs(Geometry.Dot(b.Axis(i), l)) * b.Half(i);
                }
                if (Math.Abs(Geometry.Dot(t, l)) > ra + rb) return false;
            }
            return true;
        }
    }

    internal static class Geometry
    {
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-12f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }
}
