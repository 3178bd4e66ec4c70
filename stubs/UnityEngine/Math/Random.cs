// Stand-in for UnityEngine's Random: Unity's API over a plain System.Random; a run starts from a seed taken from the clock.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random((int)DateTime.Now.Ticks);

        // Restarts the sequence: the same seed gives the same numbers again.
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // A float from 0 to 1.
        public static float value => (float)generator.NextDouble();

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // The maximum is excluded (unless it equals the minimum); with max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive) => minInclusive <= maxExclusive
            ? generator.Next(minInclusive, maxExclusive) : minInclusive - generator.Next(minInclusive - maxExclusive);

        // A point inside (or on) the circle of radius 1, spread evenly over its area.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double r = Math.Sqrt(value), a = value * 2.0 * Math.PI;
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }
    }
}
