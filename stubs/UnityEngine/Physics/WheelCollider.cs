// Stand-in for Unity's WheelCollider and WheelHit. Each fixed step the wheel casts a ray down its suspension: it is grounded
// when a collider lies within radius + suspensionDistance, and then a spring with a damper pushes its rigidbody up, the motor
// and brake torques push along the (steered) wheel's forward and the tyre holds against sliding sideways, each as far as
// the tyre's grip (its load) allows.
using System;

namespace UnityEngine
{
    public struct WheelHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float force { get; internal set; }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        internal float spring = 35000f, damper = 4500f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        WheelHit ground;
        float extension, spin, wheelRpm;

        internal override bool Solid { get { return false; } }
        public bool isGrounded { get { return ground.collider != null; } }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = ground;
            return isGrounded;
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center) - transform.up * extension;
            quat = transform.rotation * Quaternion.AngleAxis(steerAngle, Vector3.up) * Quaternion.AngleAxis(spin, Vector3.right);
        }

        internal void Step(float dt)
        {
            Rigidbody rb = attachedRigidbody;
            if (rb != null && rb.isKinematic) return;
            Vector3 up = transform.up, top = transform.TransformPoint(center);
            float reach = suspensionDistance + radius;
            if (!Physics.Cast(top, -up, reach, Physics.DefaultRaycastLayers, c => c.isTrigger || rb != null && c.attachedRigidbody == rb, out RaycastHit hit))
            {
                ground = new WheelHit();
                extension = suspensionDistance;
                spin += wheelRpm * 6f * dt;
                return;
            }
            extension = Math.Max(0f, hit.distance - radius);
            Quaternion steer = Quaternion.AngleAxis(steerAngle, up);
            Vector3 forward = steer * transform.forward, side = steer * transform.right;
            Vector3 pointVelocity = rb != null ? rb.PointVelocity(hit.point) : Vector3.zero;
            float forwardSpeed = Geometry.Dot(pointVelocity, forward), sideSpeed = Geometry.Dot(pointVelocity, side);
            float load = Math.Max(0f, spring * (reach - hit.distance) - damper * Geometry.Dot(pointVelocity, up));
            float loadMass = load / Math.Max(Physics.gravity.magnitude, 1e-3f);
            float drive = motorTorque / radius;
            if (brakeTorque > 0f) drive -= Math.Sign(forwardSpeed) * Math.Min(brakeTorque / radius, Math.Abs(forwardSpeed) * loadMass / dt);
            drive = Math.Max(-load, Math.Min(load, drive));
            float grip = Math.Max(-load, Math.Min(load, -sideSpeed * loadMass / dt));
            ground = new WheelHit { collider = hit.collider, point = hit.point, normal = hit.normal, force = load };
            wheelRpm = forwardSpeed / (2f * (float)Math.PI * radius) * 60f;
            spin += wheelRpm * 6f * dt;
            if (rb == null) return;
            rb.AddForceAtPosition(up * load + forward * drive + side * grip, hit.point);
            if (hit.distance < radius)
            {
                // Bottomed out: the wheel stands on the ground and the body stops sinking.
                rb.position += up * (radius - hit.distance);
                float down = Geometry.Dot(rb.velocity, up);
                if (down < 0f) rb.velocity -= up * down;
            }
        }
    }
}
