// Plain stand-in of the Unity engine: Random, a deterministic xorshift128 generator behind seed.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        static uint s_X, s_Y, s_Z, s_W;

        /// <summary>
        /// Every run starts from seed 0 and repeats, unlike Unity, which seeds itself differently
        /// at each start.
        /// </summary>
        static Random() { seed = 0; }

        public static int seed
        {
            get { return (int)s_X; }
            set
            {
                s_X = (uint)value;
                s_Y = s_X * 1812433253u + 1u;
                s_Z = s_Y * 1812433253u + 1u;
                s_W = s_Z * 1812433253u + 1u;
            }
        }

        static uint Next()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y; s_Y = s_Z; s_Z = s_W;
            return s_W = (s_W ^ (s_W >> 19)) ^ (t ^ (t >> 8));
        }

        static float NextFloat() { return (Next() & 0x007FFFFFu) * (1f / 8388607f); }

        public static float value { get { return NextFloat(); } }

        public static float Range(float min, float max)
        {
            float t = NextFloat();
            return min * t + (1f - t) * max;
        }

        public static int Range(int min, int max)
        {
            if (min < max) return min + (int)(Next() % (uint)(max - min));
            if (min > max) return min - (int)(Next() % (uint)(min - max));
            return min;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = NextFloat() * 2f - 1f;
                float a = NextFloat() * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(1f - z * z);
                return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
            }
        }

        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = NextFloat();
                float theta = NextFloat() * 2f * Mathf.PI;
                float phi = NextFloat() * 2f * Mathf.PI;
                float r1 = (float)Math.Sqrt(1f - u1), r2 = (float)Math.Sqrt(u1);
                return new Quaternion(r1 * (float)Math.Sin(theta), r1 * (float)Math.Cos(theta), r2 * (float)Math.Sin(phi), r2 * (float)Math.Cos(phi));
            }
        }
    }
}
