// Stand-in for Unity's Matrix4x4 (UnityEngine): real 4x4 matrix math (mRC = row R, column C), only the members the game calls.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        // Translation * rotation * scale: scales, then rotates, then moves a point.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
            float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
            float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (1f - 2f * (yy + zz)) * s.x;
            m.m10 = 2f * (xy + wz) * s.x;
            m.m20 = 2f * (xz - wy) * s.x;
            m.m01 = 2f * (xy - wz) * s.y;
            m.m11 = (1f - 2f * (xx + zz)) * s.y;
            m.m21 = 2f * (yz + wx) * s.y;
            m.m02 = 2f * (xz + wy) * s.z;
            m.m12 = 2f * (yz - wx) * s.z;
            m.m22 = (1f - 2f * (xx + yy)) * s.z;
            m.m03 = pos.x;
            m.m13 = pos.y;
            m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        // The inverse by cofactors; a singular matrix gives the zero matrix, as in Unity.
        [JsonIgnore]
        public Matrix4x4 inverse
        {
            get
            {
                float[] a = { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
                float[] c = new float[16];
                for (int r = 0; r < 4; r++)
                {
                    for (int col = 0; col < 4; col++)
                    {
                        float minor = Minor(a, r, col);
                        c[r * 4 + col] = ((r + col) % 2 == 0) ? minor : -minor;
                    }
                }
                float det = a[0] * c[0] + a[1] * c[1] + a[2] * c[2] + a[3] * c[3];
                Matrix4x4 inv = new Matrix4x4();
                if (det == 0f)
                {
                    return inv;
                }
                float[] o = new float[16];
                for (int r = 0; r < 4; r++)
                {
                    for (int col = 0; col < 4; col++)
                    {
                        // Inverse = transposed cofactors / determinant.
                        o[r * 4 + col] = c[col * 4 + r] / det;
                    }
                }
                inv.m00 = o[0]; inv.m01 = o[1]; inv.m02 = o[2]; inv.m03 = o[3];
                inv.m10 = o[4]; inv.m11 = o[5]; inv.m12 = o[6]; inv.m13 = o[7];
                inv.m20 = o[8]; inv.m21 = o[9]; inv.m22 = o[10]; inv.m23 = o[11];
                inv.m30 = o[12]; inv.m31 = o[13]; inv.m32 = o[14]; inv.m33 = o[15];
                return inv;
            }
        }

        // Determinant of the 3x3 left after removing row skipR and column skipC.
        private static float Minor(float[] a, int skipR, int skipC)
        {
            float[] m = new float[9];
            int k = 0;
            for (int r = 0; r < 4; r++)
            {
                if (r == skipR)
                {
                    continue;
                }
                for (int c = 0; c < 4; c++)
                {
                    if (c != skipC)
                    {
                        m[k++] = a[r * 4 + c];
                    }
                }
            }
            return m[0] * (m[4] * m[8] - m[5] * m[7]) - m[1] * (m[3] * m[8] - m[5] * m[6]) + m[2] * (m[3] * m[7] - m[4] * m[6]);
        }
    }
}
