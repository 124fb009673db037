// Stand-in for Unity's Rigidbody: mass, drag, velocities and the forces and torques added since the last fixed step, which
// Physics.Simulate integrates with gravity and drag before it moves the Transform. The inertia is that of a solid box
// around the body's own colliders (mass times one on every axis when it has none).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        const float maxAngularVelocity = 7f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        Vector3 force, torque;

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            all.Add(this);
        }

        internal static Rigidbody[] Live()
        {
            all.RemoveAll(r => r.destroyed || r.gameObject.destroyed);
            return all.Where(r => !r.gameObject.isAsset && r.gameObject.activeInHierarchy).ToArray();
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

        public void AddForce(Vector3 f) { force += f; }
        public void AddTorque(Vector3 t) { torque += t; }
        /// <summary>
        /// Moves the body at once, where Unity carries the move out during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { position = p; }

        /// <summary>
        /// Internal here, where Unity's AddForceAtPosition is public.
        /// </summary>
        internal void AddForceAtPosition(Vector3 f, Vector3 at)
        {
            force += f;
            torque += Vector3.Cross(at - worldCenterOfMass, f);
        }

        internal Vector3 PointVelocity(Vector3 at) { return velocity + Vector3.Cross(angularVelocity, at - worldCenterOfMass); }

        // The diagonal inertia in the body's axes.
        Vector3 Inertia()
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
            {
                if (!c.Solid || !c.enabled || c.attachedRigidbody != this) continue;
                Box b = c.WorldBox();
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = b.center + b.x * ((i & 1) == 0 ? -b.half.x : b.half.x) + b.y * ((i & 2) == 0 ? -b.half.y : b.half.y) + b.z * ((i & 4) == 0 ? -b.half.z : b.half.z);
                    Vector3 p = inv * (corner - transform.position);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
            }
            if (min.x > max.x) return Vector3.one * mass;
            Vector3 s = max - min;
            float floor = 1e-3f * mass;
            return new Vector3(Math.Max(floor, mass / 12f * (s.y * s.y + s.z * s.z)), Math.Max(floor, mass / 12f * (s.x * s.x + s.z * s.z)), Math.Max(floor, mass / 12f * (s.x * s.x + s.y * s.y)));
        }

        /// <summary>
        /// Bodies never fall asleep here, where Unity puts a body that has nearly stopped to sleep
        /// and stops simulating it until something wakes it.
        /// </summary>
        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                float m = Math.Max(mass, 1e-7f);
                velocity += (force / m + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                velocity *= 1f / (1f + drag * dt);
                Quaternion r = transform.rotation;
                Vector3 local = Quaternion.Inverse(r) * torque, inertia = Inertia();
                angularVelocity += r * new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z) * dt;
                angularVelocity *= 1f / (1f + angularDrag * dt);
                if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
                Vector3 com = worldCenterOfMass + velocity * dt;
                float w = angularVelocity.magnitude;
                if (w > 0f) r = Geometry.Normalize(Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * r);
                transform.rotation = r;
                transform.position = com - r * centerOfMass;
            }
            force = torque = Vector3.zero;
        }
    }
}
