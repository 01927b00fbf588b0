// Stand-in for UnityEngine (Unity is not here): Quaternion rotations; Euler angles in the engine's order
// (about Z first, then X, then Y: q = qY * qX * qZ), read back in 0..360.
using System;

namespace UnityEngine
{
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // Rotates the point v: v + 2w(u x v) + 2u x (u x v), u the vector part.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        // Same rotation when the dot product is within 1e-6 of 1, as the engine compares.
        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n < 1e-20f) return identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float n = MathF.Sqrt(Dot(q, q));
            if (n < 1e-10f) return identity;
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f) return identity;
            double h = angle * Math.PI / 360.0;
            float s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion qx = AngleAxis(x, Vector3.right);
            Quaternion qy = AngleAxis(y, Vector3.up);
            Quaternion qz = AngleAxis(z, Vector3.forward);
            return qy * qx * qz;
        }
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // Angle in degrees between two rotations.
        public static float Angle(Quaternion a, Quaternion b)
        {
            float d = MathF.Min(MathF.Abs(Dot(a, b)), 1f);
            return d > 0.999999f ? 0f : MathF.Acos(d) * 2f * Mathf.Rad2Deg;
        }

        // Euler angles (degrees, each 0..360) such that Euler(result) gives this rotation.
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Normalize(this);
                double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
                // Rotation matrix entries; for R = Ry*Rx*Rz: m12 = -sin(ax).
                double m00 = 1 - 2 * (qy * qy + qz * qz);
                double m01 = 2 * (qx * qy - qw * qz);
                double m02 = 2 * (qx * qz + qw * qy);
                double m10 = 2 * (qx * qy + qw * qz);
                double m11 = 1 - 2 * (qx * qx + qz * qz);
                double m12 = 2 * (qy * qz - qw * qx);
                double m22 = 1 - 2 * (qx * qx + qy * qy);
                double sx = Math.Clamp(-m12, -1.0, 1.0);
                double ax = Math.Asin(sx), ay, az;
                if (Math.Abs(sx) < 0.999999)
                {
                    ay = Math.Atan2(m02, m22);
                    az = Math.Atan2(m10, m11);
                }
                else if (sx > 0)
                {
                    // Looking straight down X: only y - z is defined.
                    az = 0;
                    ay = Math.Atan2(m01, m00);
                }
                else
                {
                    az = 0;
                    ay = Math.Atan2(-m01, m00);
                }
                const double r2d = 180.0 / Math.PI;
                return new Vector3(Wrap(ax * r2d), Wrap(ay * r2d), Wrap(az * r2d));
            }
            set { this = Euler(value); }
        }

        static float Wrap(double deg)
        {
            float f = (float)(deg % 360.0);
            if (f < 0f) f += 360f;
            return f >= 360f ? 0f : f;
        }

        public bool Equals(Quaternion o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
        public override bool Equals(object o) => o is Quaternion q && Equals(q);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1}, {w:F1})");
    }
}
