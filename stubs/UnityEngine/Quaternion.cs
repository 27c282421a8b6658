// Stand-in for the Unity engine (UnityEngine.Quaternion): rotations with Unity's conventions
// (Euler order Z, X, Y in degrees; eulerAngles in [0, 360); FromToRotation's choice for opposite vectors).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Only part of Unity's Quaternion is here: Unity's members such as Slerp, LookRotation, Angle,
    /// RotateTowards and normalized are absent, so code calling them will not build against this
    /// stub.
    /// </summary>
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public const float kEpsilon = 0.000001f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Vector3 eulerAngles
        {
            get { return ToEuler(this); }
            set { this = Euler(value); }
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        // Degrees; applied Z first, then X, then Y (q = qy * qx * qz)
        public static Quaternion Euler(float x, float y, float z)
        {
            double[] qx = Axis(x, 1, 0, 0);
            double[] qy = Axis(y, 0, 1, 0);
            double[] qz = Axis(z, 0, 0, 1);
            double[] q = Mul(Mul(qy, qx), qz);
            return new Quaternion((float)q[0], (float)q[1], (float)q[2], (float)q[3]);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double len = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (len < Vector3.kEpsilon)
            {
                return identity;
            }
            double[] q = Axis(angle, axis.x / len, axis.y / len, axis.z / len);
            return new Quaternion((float)q[0], (float)q[1], (float)q[2], (float)q[3]);
        }

        // Möller & Hughes, "Efficiently building a matrix to rotate one vector to another" (1999),
        // then matrix to quaternion. For (nearly) opposite vectors the axis most orthogonal to
        // "from" is used, so up -> down turns 180 degrees about X (eulerAngles (0, 180, 180)).
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            double[] f = Normalize(fromDirection);
            double[] t = Normalize(toDirection);
            double[,] m = new double[3, 3];
            double e = f[0] * t[0] + f[1] * t[1] + f[2] * t[2];
            if (e > 1.0 - kEpsilon)
            {
                return identity;
            }
            if (e < -1.0 + kEpsilon)
            {
                double ax = Math.Abs(f[0]), ay = Math.Abs(f[1]), az = Math.Abs(f[2]);
                double[] p = new double[3];
                if (ax < ay)
                {
                    if (ax < az) { p[0] = 1; } else { p[2] = 1; }
                }
                else
                {
                    if (ay < az) { p[1] = 1; } else { p[2] = 1; }
                }
                double[] u = { p[0] - f[0], p[1] - f[1], p[2] - f[2] };
                double[] v = { p[0] - t[0], p[1] - t[1], p[2] - t[2] };
                double uu = u[0] * u[0] + u[1] * u[1] + u[2] * u[2];
                double vv = v[0] * v[0] + v[1] * v[1] + v[2] * v[2];
                double uv = u[0] * v[0] + u[1] * v[1] + u[2] * v[2];
                double c1 = 2.0 / uu, c2 = 2.0 / vv, c3 = c1 * c2 * uv;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        m[i, j] = -c1 * u[i] * u[j] - c2 * v[i] * v[j] + c3 * v[i] * u[j];
                    }
                    m[i, i] += 1.0;
                }
            }
            else
            {
                double[] c = { f[1] * t[2] - f[2] * t[1], f[2] * t[0] - f[0] * t[2], f[0] * t[1] - f[1] * t[0] };
                double h = 1.0 / (1.0 + e);
                m[0, 0] = e + h * c[0] * c[0];
                m[0, 1] = h * c[0] * c[1] - c[2];
                m[0, 2] = h * c[0] * c[2] + c[1];
                m[1, 0] = h * c[0] * c[1] + c[2];
                m[1, 1] = e + h * c[1] * c[1];
                m[1, 2] = h * c[1] * c[2] - c[0];
                m[2, 0] = h * c[0] * c[2] - c[1];
                m[2, 1] = h * c[1] * c[2] + c[0];
                m[2, 2] = e + h * c[2] * c[2];
            }
            return FromMatrix(m);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        // Normalized linear interpolation along the shorter arc; t is clamped to [0, 1]
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float s = Dot(a, b) < 0f ? -1f : 1f;
            double rx = a.x + t * (s * b.x - a.x);
            double ry = a.y + t * (s * b.y - a.y);
            double rz = a.z + t * (s * b.z - a.z);
            double rw = a.w + t * (s * b.w - a.w);
            double len = Math.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
            if (len < Vector3.kEpsilon)
            {
                return identity;
            }
            return new Quaternion((float)(rx / len), (float)(ry / len), (float)(rz / len), (float)(rw / len));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
            float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
            float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
            float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        // Unity: the same rotation when the dot product is within kEpsilon of 1
        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - kEpsilon; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }

        static double[] Axis(double degrees, double ax, double ay, double az)
        {
            double half = degrees * Math.PI / 360.0;
            double s = Math.Sin(half);
            return new double[] { ax * s, ay * s, az * s, Math.Cos(half) };
        }

        static double[] Mul(double[] a, double[] b)
        {
            return new double[]
            {
                a[3] * b[0] + a[0] * b[3] + a[1] * b[2] - a[2] * b[1],
                a[3] * b[1] + a[1] * b[3] + a[2] * b[0] - a[0] * b[2],
                a[3] * b[2] + a[2] * b[3] + a[0] * b[1] - a[1] * b[0],
                a[3] * b[3] - a[0] * b[0] - a[1] * b[1] - a[2] * b[2]
            };
        }

        static double[] Normalize(Vector3 v)
        {
            double len = Math.Sqrt((double)v.x * v.x + (double)v.y * v.y + (double)v.z * v.z);
            if (len < Vector3.kEpsilon)
            {
                return new double[3];
            }
            return new double[] { v.x / len, v.y / len, v.z / len };
        }

        // Rotation matrix (rows i, columns j) to a unit quaternion
        static Quaternion FromMatrix(double[,] m)
        {
            double trace = m[0, 0] + m[1, 1] + m[2, 2];
            double[] q = new double[4];
            if (trace > 0.0)
            {
                double root = Math.Sqrt(trace + 1.0);
                q[3] = 0.5 * root;
                root = 0.5 / root;
                q[0] = (m[2, 1] - m[1, 2]) * root;
                q[1] = (m[0, 2] - m[2, 0]) * root;
                q[2] = (m[1, 0] - m[0, 1]) * root;
            }
            else
            {
                int i = 0;
                if (m[1, 1] > m[0, 0]) { i = 1; }
                if (m[2, 2] > m[i, i]) { i = 2; }
                int j = (i + 1) % 3;
                int k = (j + 1) % 3;
                double root = Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0);
                q[i] = 0.5 * root;
                root = 0.5 / root;
                q[3] = (m[k, j] - m[j, k]) * root;
                q[j] = (m[j, i] + m[i, j]) * root;
                q[k] = (m[k, i] + m[i, k]) * root;
            }
            double len = Math.Sqrt(q[0] * q[0] + q[1] * q[1] + q[2] * q[2] + q[3] * q[3]);
            return new Quaternion((float)(q[0] / len), (float)(q[1] / len), (float)(q[2] / len), (float)(q[3] / len));
        }

        // Quaternion to rotation matrix to Euler angles (R = Ry * Rx * Rz), each made positive as Unity does:
        // only values below -0.0001 rad get 360 added, only values above 2pi - 0.0001 rad lose 360.
        static Vector3 ToEuler(Quaternion r)
        {
            double qx = r.x, qy = r.y, qz = r.z, qw = r.w;
            double n = qx * qx + qy * qy + qz * qz + qw * qw;
            double s = n > 0.0 ? 2.0 / n : 0.0;
            double m01 = s * (qx * qy - qw * qz);
            double m02 = s * (qx * qz + qw * qy);
            double m00 = 1.0 - s * (qy * qy + qz * qz);
            double m10 = s * (qx * qy + qw * qz);
            double m11 = 1.0 - s * (qx * qx + qz * qz);
            double m12 = s * (qy * qz - qw * qx);
            double m22 = 1.0 - s * (qx * qx + qy * qy);
            double ex, ey, ez;
            if (m12 < 0.999)
            {
                if (m12 > -0.999)
                {
                    ex = Math.Asin(-m12);
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    ex = Math.PI * 0.5;
                    ey = Math.Atan2(m01, m00);
                    ez = 0.0;
                }
            }
            else
            {
                ex = -Math.PI * 0.5;
                ey = Math.Atan2(-m01, m00);
                ez = 0.0;
            }
            return new Vector3(Positive(ex), Positive(ey), Positive(ez));
        }

        static float Positive(double radians)
        {
            if (radians < -0.0001)
            {
                radians += 2.0 * Math.PI;
            }
            else if (radians > 2.0 * Math.PI - 0.0001)
            {
                radians -= 2.0 * Math.PI;
            }
            return (float)(radians * 180.0 / Math.PI);
        }
    }
}
