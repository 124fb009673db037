// Stand-in for Unity's AnimationCurve and Keyframe (UnityEngine): keys joined by cubic Hermite segments using their tangents, only the members the game calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] points = new Keyframe[0];

        public Keyframe[] keys
        {
            get { return (Keyframe[])points.Clone(); }
            set
            {
                points = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(points, (p, q) => p.time.CompareTo(q.time));
            }
        }

        // Value at time; before the first key and after the last the end values hold. No keys give 0.
        public float Evaluate(float time)
        {
            int n = points.Length;
            if (n == 0)
            {
                return 0f;
            }
            if (time <= points[0].time)
            {
                return points[0].value;
            }
            if (time >= points[n - 1].time)
            {
                return points[n - 1].value;
            }
            int i = 1;
            while (points[i].time < time)
            {
                i++;
            }
            Keyframe k0 = points[i - 1], k1 = points[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            // An infinite tangent makes the segment a step that holds the first value.
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
