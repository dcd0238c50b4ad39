// Stands in for UnityEngine.Random (Unity engine core): seeded pseudo-random numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();
        static int s_Seed;

        public static int seed
        {
            get => s_Seed;
            set => InitState(value);
        }
        public static void InitState(int seed) { s_Seed = seed; s_Random = new System.Random(seed); }

        // max exclusive for ints, inclusive for floats, as in Unity
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return s_Random.Next(minInclusive, maxExclusive);
        }
        /// <summary>
        /// NextDouble stays below 1, so unlike Unity this never returns maxInclusive, and value
        /// below never returns 1.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
        public static float value => (float)s_Random.NextDouble();
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_Random.NextDouble() * Math.PI * 2, r = Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = s_Random.NextDouble() * 2 - 1, a = s_Random.NextDouble() * Math.PI * 2, r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(s_Random.NextDouble(), 1.0 / 3.0);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
        /// <summary>
        /// Unity draws this uniformly over all rotations. Here it is just rotation, and random
        /// Euler angles are not uniformly distributed.
        /// </summary>
        public static Quaternion rotationUniform => rotation;
        public static Color ColorHSV() => Color.HSVToRGB(value, value, value);
    }
}
