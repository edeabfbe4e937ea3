using System;
using System.Collections.Generic;
using SlimDX;
using System.Drawing;

namespace SlimEngine
{
    public static class MyRandom
    {
        /// <summary>
        /// Must stay a power of two, because every position is wrapped with "&amp; (cacheSize -
        /// 1)". With 4096 the mask 4095 keeps each index in 0..4095.
        /// </summary>
        private const int cacheSize = 4096;
        private const int additionalRoom = 3;//room for four-component-simultaneous-access like Vector4

        private static Random Random;

        private static int doubleCachePos;
        private static double[] doubleCache;

        private static float[] gaussianFloatCache;
        private static int pos_gaussianFloatCache;

        private static int[] intCache;
        private static int pos_intCache;

        private static float[] radianCache;
        private static int pos_radianCache;

        /// <summary>
        /// Allocates all caches and fills them once, so the first call already reads prepared
        /// values.
        /// </summary>
        static MyRandom()
        {
            doubleCachePos = 0;
            doubleCache = new double[cacheSize + additionalRoom];

            gaussianFloatCache = new float[cacheSize + additionalRoom];
            pos_gaussianFloatCache = 0;

            intCache = new int[cacheSize + additionalRoom];
            pos_intCache = 0;

            radianCache = new float[cacheSize + additionalRoom];
            pos_radianCache = 0;

            Random = new Random();

            // Runs last because it needs both the arrays and the Random instance created above.
            RebuildCache();
        }

        /// <summary>
        /// Rebuilds the random number cache.
        /// </summary>
        public static void RebuildCache()
        {
            for(int i = 0; i < cacheSize + additionalRoom; i++)
            {
                doubleCache[i] = Random.NextDouble();

                intCache[i] = Random.Next();
            }

            // This loop must follow the first one. CreateRadian and CreateGaussianFloat read from
            // doubleCache, which has to be filled first.
            for(int i = 0; i < cacheSize + additionalRoom; i++)
            {
                radianCache[i] = CreateRadian();

                gaussianFloatCache[i] = CreateGaussianFloat();
            }
        }


        /// <summary>
        /// Advances before reading, so the first value returned comes from index 1. Index 0 is only
        /// reached after wrapping: 4095 + 1 becomes 4096 &amp; 4095 = 0.
        /// </summary>
        private static double NextDouble()
        {
            doubleCachePos++;
            doubleCachePos &= cacheSize - 1;
            return doubleCache[doubleCachePos];
        }

        /// <summary>
        /// Creates a random float with a Gaussian distribution.
        /// </summary>
        /// <returns></returns>
        public static float CreateGaussianFloat()
        {
            // Box-Muller transform built from two cached uniform doubles in [0, 1).
            float x1 = (float)NextDouble();
            float x2 = (float)NextDouble();

            return (float)(Math.Sqrt(-2.0 * Math.Log(x1))
                * Math.Cos(2 * Math.PI * x2));
        }

        /// <summary>
        /// Used to fill radianCache. GetRadian returns the cached values.
        /// </summary>
        public static float CreateRadian()
        {
            // 2 * PI, a full turn.
            return GetFloat(0f, MyMath.PI * 2);
        }

        /// <summary>
        /// Returns a random radian.
        /// </summary>
        /// <returns></returns>
        public static float GetRadian()
        {
            pos_radianCache++;
            pos_radianCache &= cacheSize - 1;
            return radianCache[pos_radianCache];
        }

        public static double GetDouble(double minValue, double maxValue)
        {
            return NextDouble() * (maxValue - minValue) + minValue;
        }

        /// <summary>
        /// Returns a random integer within min and max (both are inclusive).
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int GetInt(int min, int max)
        {
            pos_intCache++;
            pos_intCache &= cacheSize - 1;
            // The modulus is the count of values in the inclusive range. For example, GetInt(1, 6)
            // gives value % 6 + 1, which lies in 1..6. Random.Next never returns a negative value,
            // so the result never drops below min.
            return intCache[pos_intCache] % (max - min + 1) + min;
        }

        public static bool GetBool()
        {
            // The range 0..2000 holds 2001 values. 1000 of them (1001..2000) give true.
            return GetInt(0, 2000) > 1000;
        }

        /// <summary>
        /// Returns a random float within min and max (both are inclusive). Not optimized for speed.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static float GetFloat(double min, double max)
        {
            return GetFloat((float)min, (float)max);
        }

        /// <summary>
        /// maxValue has to be greater than minValue. Not optimized for speed.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static float GetFloat(float minValue, float maxValue)
        {
            // NextDouble lies in [0, 1), so the result starts at minValue and stays below
            // maxValue.
            return (float)NextDouble() * (maxValue - minValue) + minValue;
        }

        /// <summary>
        /// Returns a random number between 'mean + 5 * sigma' and 'mean - 5 * sigma'. Fast.
        /// </summary>
        /// <param name="mean"></param>
        /// <param name="sigma"></param>
        /// <returns></returns>
        public static float GetGaussianFloat(float mean, float sigma)
        {
            return GetGaussianFloat() * sigma + mean;
        }

        /// <summary>
        /// Returns a random number between 5 and -5. Fast.
        /// </summary>
        /// <returns></returns>
        public static float GetGaussianFloat()
        {
            // Reads a precomputed value. The mean and sigma overload scales it instead of drawing
            // a new one.
            pos_gaussianFloatCache++;
            pos_gaussianFloatCache &= cacheSize - 1;
            return gaussianFloatCache[pos_gaussianFloatCache];
        }

        public static void GetGaussianVector3WithinRadius(float radiusMean, float radiusSigma, float MaxVerticalAngle, out Vector3 result)
        {
            MyMath.PolarToCartesian(
                GetRadian(),
                GetFloat(-MaxVerticalAngle, MaxVerticalAngle),
                GetGaussianFloat(radiusMean, radiusSigma),
                out result);
        }

        public static void GetVector3OnRadius(float radius, float maxVerticalAngle, out Vector3 result)
        {
            MyMath.PolarToCartesian(
                GetRadian(),
                GetFloat(-maxVerticalAngle, maxVerticalAngle),
                radius,
                out result);
        }

        public static void GetVector3OnRadius(float radius, float minVerticalAngle, float maxVerticalAngle, out Vector3 result)
        {
            // The outer radius is only float.Epsilon larger than the inner one, which pins the
            // length to radius.
            GetVector3WithinRadius(radius, radius + float.Epsilon, minVerticalAngle, maxVerticalAngle, out result);
        }

        /// <summary>
        /// Returns a random vector3 lying in a ring
        /// with an inner radius of 'min',
        /// an outer radius of 'max' and
        /// has an altitude of 'maxVerticalAngle * 2'
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="MaxVerticalAngle"></param>
        /// <returns></returns>
        public static void GetVector3WithinRadius(float min, float max, float MaxVerticalAngle, out Vector3 result)
        {
            MyMath.PolarToCartesian(
                GetRadian(),
                GetFloat(-MaxVerticalAngle, MaxVerticalAngle),
                GetFloat(min, max),
                out result);
        }

        public static void GetVector3WithinRadius(
            float min, float max,
            float minVerticalAngle, float maxVerticalAngle,
            out Vector3 result)
        {
            MyMath.PolarToCartesian(
                GetRadian(),
                GetFloat(minVerticalAngle, maxVerticalAngle),
                GetFloat(min, max),
                out result);
        }

        public static PolarCoordinates GetPolarCoordinates(
            float minRadius, float maxRadius,
            float maxVerticalAngle)
        {
            return new PolarCoordinates(GetRadian(), GetFloat(0, maxVerticalAngle), GetFloat(minRadius, maxRadius));
        }

        /// <summary>
        /// Returns a random vector3 lying in a ring
        /// with an inner radius of 'min',
        /// an outer radius of 'max',
        /// has an altitude of PI * 2
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static void GetVector3WithinRadius(float min, float max, out Vector3 result)
        {
            MyMath.PolarToCartesian(
                GetRadian(),
                GetRadian(),
                GetFloat(min, max),
                out result);
        }

        public static Vector3 GetVector3(float xRange, float yRange, float zRange)
        {
            return new Vector3(
                GetFloat(-xRange * 0.5f, xRange * 0.5f),
                GetFloat(-yRange * 0.5f, yRange * 0.5f),
                GetFloat(-zRange * 0.5f, zRange * 0.5f));
        }

        public static Vector3 GetVector3OnLine(Vector3 pointA, Vector3 pointB)
        {
            Vector3 distance = pointB - pointA;
            // A ratio from [0, 1) places the point from pointA up to, but not including, pointB.
            float ratio = GetFloat(0, 1);
            return pointA + distance * ratio;
        }

        public static int GetInt(int max)
        {
            return GetInt(0, max);
        }

        /// <summary>
        /// Returns a random item out of 'list'.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static T GetElement<T>(IList<T> list)
        {
            // The check is needed because GetInt(0, -1) would take a modulus by zero.
            if (list.Count == 0)
            {
                throw new ArgumentException("MyRandom.GetElement: Pass a list with >0 items.");
            }
            return list[GetInt(0, list.Count - 1)];
        }

        /// <summary>
        /// Returns true with a probability of 1 to "probabilityAgainst+1". Not optimized for speed.
        /// </summary>
        /// <param name="probability_against"></param>
        /// <returns></returns>
        public static bool GetBool(int probability_against)
        {
            return GetInt(0, probability_against + 1) == probability_against + 1;
        }
        public static Color GetColor()
        {
            // Each channel comes from GetInt(0, 254), so no channel reaches 255.
            return Color.FromArgb(GetInt(254), GetInt(254), GetInt(254));
        }
    }
}
