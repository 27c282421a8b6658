// Stand-in for the Unity engine (UnityEngine.Random): seeded pseudo-random numbers. The seed is fixed
// (0) at start and at every Engine.Boot so runs repeat; InitState changes it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        static Random()
        {
            Engine.Resetting += () => InitState(0);
        }

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // [0, 1], both ends included
        public static float value
        {
            get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
        }

        // Both ends included
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // max excluded; max < min gives (max, min]; max == min gives min
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return min + rng.Next(max - min);
            }
            if (min > max)
            {
                return min - rng.Next(min - max);
            }
            return min;
        }
    }
}
