// Stand-in for Unity's Vector3 (UnityEngine): real vector math, only the members the game calls.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // Unity allows a 2D constructor; z is 0.
        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);

        [JsonIgnore]
        public float sqrMagnitude => x * x + y * y + z * z;

        [JsonIgnore]
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        [JsonIgnore]
        public Vector3 normalized
        {
            get
            {
                Vector3 v = this;
                v.Normalize();
                return v;
            }
        }

        // Vectors shorter than 1e-5 become zero, as in Unity.
        public void Normalize()
        {
            float m = magnitude;
            if (m > 1e-5f)
            {
                x /= m;
                y /= m;
                z /= m;
            }
            else
            {
                x = y = z = 0f;
            }
        }

        public static float Magnitude(Vector3 v) => v.magnitude;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // Component-wise product.
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float dist = d.magnitude;
            if (dist <= maxDistanceDelta || dist == 0f)
            {
                return target;
            }
            return current + d / dist * maxDistanceDelta;
        }

        // Turns the direction from a toward b by t of the angle between them and lerps the length.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Clamp01(t);
            float magA = a.magnitude, magB = b.magnitude;
            if (magA < 1e-6f || magB < 1e-6f)
            {
                return Lerp(a, b, t);
            }
            Vector3 dirA = a / magA, dirB = b / magB;
            float dot = Math.Clamp(Dot(dirA, dirB), -1f, 1f);
            float angle = (float)Math.Acos(dot);
            if (angle < 1e-6f)
            {
                return Lerp(a, b, t);
            }
            Vector3 axis = Cross(dirA, dirB);
            if (axis.sqrMagnitude < 1e-12f)
            {
                // Opposite directions: any perpendicular axis will do.
                axis = Cross(dirA, Math.Abs(dirA.x) < 0.9f ? new Vector3(1f, 0f, 0f) : new Vector3(0f, 1f, 0f));
            }
            Vector3 dir = Quaternion.AngleAxis(angle * t * Mathf.Rad2Deg, axis) * dirA;
            return dir * (magA + (magB - magA) * t);
        }

        // Angle in degrees from 'from' to 'to', positive when turning clockwise about 'axis' (left-handed).
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            float denom = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            if (denom < 1e-15f)
            {
                return 0f;
            }
            float dot = Math.Clamp(Dot(from, to) / denom, -1f, 1f);
            float angle = (float)Math.Acos(dot) * Mathf.Rad2Deg;
            return Dot(axis, Cross(from, to)) >= 0f ? angle : -angle;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        // Unity compares vectors approximately: equal when the difference is shorter than 1e-5.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        private static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        private static float Clamp01(float t) => t < 0f ? 0f : (t > 1f ? 1f : t);
    }
}
