using System;

namespace UnityEngine
{
    /// <summary>Engine-style random numbers, backed by System.Random. Seed with InitState for repeatable tests.</summary>
    public static class Random
    {
        private static readonly object gate = new object();
        private static System.Random rng = new System.Random();

        /// <summary>Restarts the generator with the given seed.</summary>
        public static void InitState(int seed)
        {
            lock (gate) { rng = new System.Random(seed); }
        }

        /// <summary>Random float in [0, 1], both ends included.</summary>
        public static float value
        {
            get
            {
                lock (gate) { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
            }
        }

        /// <summary>Random int in [min, max); returns min when min == max. With min &gt; max the result is in (max, min].</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            lock (gate)
            {
                if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
                return maxExclusive + 1 + (int)rng.NextInt64(0, (long)minInclusive - maxExclusive);
            }
        }

        /// <summary>Random float in [min, max], both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        /// <summary>Random point inside (or on) a sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        /// <summary>Random point on the surface of a sphere of radius 1.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = insideUnitSphere;
                    float m = p.magnitude;
                    if (m > 1e-4f) return p / m;
                }
            }
        }

        /// <summary>Random point inside (or on) a circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        /// <summary>Uniformly random rotation.</summary>
        public static Quaternion rotation
        {
            get
            {
                double u1, u2, u3;
                lock (gate) { u1 = rng.NextDouble(); u2 = rng.NextDouble(); u3 = rng.NextDouble(); }
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                return new Quaternion(
                    (float)(a * Math.Sin(2 * Math.PI * u2)),
                    (float)(a * Math.Cos(2 * Math.PI * u2)),
                    (float)(b * Math.Sin(2 * Math.PI * u3)),
                    (float)(b * Math.Cos(2 * Math.PI * u3)));
            }
        }
    }
}
