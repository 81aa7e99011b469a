// Stand-in for Unity's Random, written for this project: real math, only the members the game and the stand-in use.
using System;

namespace UnityEngine
{
    /// <summary>Global pseudo-random source backed by one System.Random.</summary>
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Rng = new System.Random();

        /// <summary>Stand-in only: reseeds the generator so tests are reproducible.</summary>
        public static void InitState(int seed)
        {
            lock (s_Lock)
            {
                s_Rng = new System.Random(seed);
            }
        }

        private static double NextDouble()
        {
            lock (s_Lock)
            {
                return s_Rng.NextDouble();
            }
        }

        /// <summary>Random float between minInclusive and maxInclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)NextDouble() * (maxInclusive - minInclusive);
        }

        /// <summary>Random int in minInclusive..maxExclusive-1; minInclusive when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            lock (s_Lock)
            {
                return s_Rng.Next(minInclusive, maxExclusive);
            }
        }

        /// <summary>Random float in 0..1.</summary>
        public static float value => (float)NextDouble();

        /// <summary>Uniformly distributed random point inside the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}
