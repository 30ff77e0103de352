// Plain stand-in of the Unity engine: the Quaternion value type (left-handed, Euler order Z, X, Y).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 p)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
                (xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
                (xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 0.999999f; }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static float Angle(Quaternion a, Quaternion b)
        {
            // Unity returns 0 here once the clamped dot exceeds 0.999999, so nearly equal
            // rotations give no angle. This stub has no such check and gives a small nonzero angle
            // instead.
            return (float)Math.Acos(Math.Min(Math.Abs(Dot(a, b)), 1f)) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double h = angle * Math.PI / 360.0;
            float s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles
        {
            get
            {
                double[,] m = ToMatrix(this);
                double ex, ey, ez;
                if (m[1, 2] < 0.999999)
                {
                    if (m[1, 2] > -0.999999)
                    {
                        ex = Math.Asin(-m[1, 2]);
                        ey = Math.Atan2(m[0, 2], m[2, 2]);
                        ez = Math.Atan2(m[1, 0], m[1, 1]);
                    }
                    else
                    {
                        ex = Math.PI * 0.5;
                        ey = Math.Atan2(m[0, 1], m[0, 0]);
                        ez = 0.0;
                    }
                }
                else
                {
                    ex = -Math.PI * 0.5;
                    ey = Math.Atan2(-m[0, 1], m[0, 0]);
                    ez = 0.0;
                }
                return new Vector3(Positive(ex), Positive(ey), Positive(ez));
            }
            set { this = Euler(value); }
        }

        static float Positive(double rad)
        {
            double d = rad * 180.0 / Math.PI;
            d -= Math.Floor(d / 360.0) * 360.0;
            float f = (float)d;
            return f >= 360f ? 0f : f;
        }

        static double[,] ToMatrix(Quaternion q)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double n = x * x + y * y + z * z + w * w;
            double s = n > 0.0 ? 2.0 / n : 0.0;
            double xx = x * x * s, yy = y * y * s, zz = z * z * s;
            double xy = x * y * s, xz = x * z * s, yz = y * z * s;
            double wx = w * x * s, wy = w * y * s, wz = w * z * s;
            return new double[,] {
                { 1.0 - (yy + zz), xy - wz, xz + wy },
                { xy + wz, 1.0 - (xx + zz), yz - wx },
                { xz - wy, yz + wx, 1.0 - (xx + yy) } };
        }

        // Shoemake's matrix-to-quaternion, as Unity does it, so signs match Unity's results.
        static Quaternion FromMatrix(double[,] m)
        {
            double[] q = new double[4];
            double trace = m[0, 0] + m[1, 1] + m[2, 2];
            if (trace > 0.0)
            {
                double r = Math.Sqrt(trace + 1.0);
                q[3] = 0.5 * r;
                r = 0.5 / r;
                q[0] = (m[2, 1] - m[1, 2]) * r;
                q[1] = (m[0, 2] - m[2, 0]) * r;
                q[2] = (m[1, 0] - m[0, 1]) * r;
            }
            else
            {
                int i = 0;
                if (m[1, 1] > m[0, 0]) i = 1;
                if (m[2, 2] > m[i, i]) i = 2;
                int j = (i + 1) % 3, k = (j + 1) % 3;
                double r = Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0);
                q[i] = 0.5 * r;
                r = 0.5 / r;
                q[3] = (m[k, j] - m[j, k]) * r;
                q[j] = (m[j, i] + m[i, j]) * r;
                q[k] = (m[k, i] + m[i, k]) * r;
            }
            double len = Math.Sqrt(q[0] * q[0] + q[1] * q[1] + q[2] * q[2] + q[3] * q[3]);
            return new Quaternion((float)(q[0] / len), (float)(q[1] / len), (float)(q[2] / len), (float)(q[3] / len));
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float mag = forward.magnitude;
            // A near-zero forward gives identity silently in this stub. Unity also returns
            // identity, but it logs that the look rotation viewing vector is zero.
            if (mag < 1e-5f) return identity;
            Vector3 zA = forward / mag;
            Vector3 xA = Vector3.Cross(upwards, zA);
            float xm = xA.magnitude;
            if (xm < 1e-5f) return FromToRotation(Vector3.forward, zA);
            xA /= xm;
            Vector3 yA = Vector3.Cross(zA, xA);
            return FromMatrix(new double[,] {
                { xA.x, yA.x, zA.x },
                { xA.y, yA.y, zA.y },
                { xA.z, yA.z, zA.z } });
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            double fl = fromDirection.magnitude, tl = toDirection.magnitude;
            if (fl < 1e-5 || tl < 1e-5) return identity;
            double fx = fromDirection.x / fl, fy = fromDirection.y / fl, fz = fromDirection.z / fl;
            double tx = toDirection.x / tl, ty = toDirection.y / tl, tz = toDirection.z / tl;
            double e = fx * tx + fy * ty + fz * tz;
            double[,] m = new double[3, 3];
            if (e > 1.0 - 1e-6)
            {
                m[0, 0] = m[1, 1] = m[2, 2] = 1.0;
            }
            else if (e < -1.0 + 1e-6)
            {
                // Half turn about an axis perpendicular to the from direction.
                double ax = 0, ay = 0, az = 0;
                double absx = Math.Abs(fx), absy = Math.Abs(fy), absz = Math.Abs(fz);
                if (absx <= absy && absx <= absz) ax = 1; else if (absy <= absz) ay = 1; else az = 1;
                double d = ax * fx + ay * fy + az * fz;
                ax -= d * fx; ay -= d * fy; az -= d * fz;
                double al = Math.Sqrt(ax * ax + ay * ay + az * az);
                double[] a = { ax / al, ay / al, az / al };
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                        m[r, c] = 2.0 * a[r] * a[c] - (r == c ? 1.0 : 0.0);
            }
            else
            {
                double vx = fy * tz - fz * ty, vy = fz * tx - fx * tz, vz = fx * ty - fy * tx;
                double h = 1.0 / (1.0 + e);
                m[0, 0] = e + h * vx * vx; m[0, 1] = h * vx * vy - vz; m[0, 2] = h * vx * vz + vy;
                m[1, 0] = h * vx * vy + vz; m[1, 1] = e + h * vy * vy; m[1, 2] = h * vy * vz - vx;
                m[2, 0] = h * vx * vz - vy; m[2, 1] = h * vy * vz + vx; m[2, 2] = e + h * vz * vz;
            }
            return FromMatrix(m);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            Quaternion r = new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w));
            float len = (float)Math.Sqrt(Dot(r, r));
            return len > 0f ? new Quaternion(r.x / len, r.y / len, r.z / len, r.w / len) : identity;
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = Dot(a, b);
            if (dot < 0f) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            if (dot >= 0.95f) return Lerp(a, b, t);
            double angle = Math.Acos(dot);
            double inv = 1.0 / Math.Sin(angle);
            float sa = (float)(Math.Sin(angle * (1.0 - t)) * inv), sb = (float)(Math.Sin(angle * t) * inv);
            return new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
        }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            Quaternion q = (Quaternion)other;
            return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
