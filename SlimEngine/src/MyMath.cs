/*
 * Collects static helpers for angles, interpolation, vector and rotation-matrix construction, 2D
 * point arithmetic, and simple statistics over frame times. Angles are in radians unless a name
 * says degrees. Matrices follow Direct3D's row-vector layout, where each row is the image of one
 * axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using System.Drawing;

namespace SlimEngine
{
    public class MyMath
    {
        public const float PI = 3.1415926535897931f;

        public static float Lerp(float x0, float y0, float x1, float y1, float x)
        {
            // Evaluates the line through (x0,y0) and (x1,y1) at x, so Lerp(0,10,2,20,1) = 15; an x
            // outside x0..x1 extrapolates.
            return y0 + (x - x0) * (y1 - y0) / (x1 - x0);
        }

        public static float RadToDegree(float angle)
        {
            return angle * (180.0f / PI);
        }

        public static float DegreeToRad(float angle)
        {
            return angle * (PI / 180.0f);
        }

        public static void PolarToCartesian(float horizontalAngleInRad, float verticalAngleInRad, float radius, out Vector3 result)
        {
            // Y is up and a horizontal angle of 0 points along +Z: angles 0,0 with radius 1 give
            // (0,0,1), and a vertical angle of pi/2 gives (0,1,0).
            result = new Vector3(radius * (float)Math.Cos(verticalAngleInRad) * (float)Math.Sin(horizontalAngleInRad), radius * (float)Math.Sin(verticalAngleInRad),
                radius * (float)Math.Cos(verticalAngleInRad) * (float)Math.Cos(horizontalAngleInRad));
        }

        public static float SmoothStep(float edge0, float edge1, float x)
        {
            // x is a 0..1 ratio, not a value between the edges. It is clamped and eased with
            // 3x²-2x³, so x = 0.5 returns the midpoint and x = 0.25 returns edge0 +
            // 0.15625*(edge1-edge0).
            if (x < 0)
                return edge0;
            if (x > 1)
                return edge1;
            return edge0 + (edge1 - edge0) * (x * x * (3 - 2 * x));
        }

        public static Vector3 Middle(Vector3 a, Vector3 b)
        {
            Vector3 diff = b - a;
            return a + diff / 2;
        }

        public static float AngleBetween(Vector3 a, Vector3 b)
        {
            // Returns radians from 0 to pi; a zero-length input gives 0.
            double divisor = a.Length() * b.Length();
            if (divisor == 0)
                return 0;
            // Rounding can push the cosine just past 1 or -1, where Acos returns NaN, so it is
            // clamped.
            double angle = Math.Max(-1, Math.Min(1, Vector3.Dot(a, b) / divisor));

            return (float)Math.Acos(angle);
        }

        public static float Signed2DAngleBetweenXZ(Vector3 a, Vector3 b)
        {
            return SignedAngleBetween(new Vector2(a.X, a.Z), new Vector2(b.X, b.Z));
        }

        public static float SignedAngleBetween(Vector2 a, Vector2 b)
        {
            Vector2 perpendicular = new Vector2(-a.Y, a.X);
            // Atan2 of b's component along a turned 90 degrees and along a itself gives a signed
            // angle in -pi..pi. For example, a=(1,0) and b=(0,1) give pi/2, and swapping them
            // gives -pi/2.
            return (float)Math.Atan2(Vector2.Dot(perpendicular, b), Vector2.Dot(a, b));
        }

        public static double SphereVolume(double radius)
        {
            return (4.0 / 3.0) * Math.PI * Math.Pow(radius, 3);
        }

        public static void GetRotationMatrix(Vector3 a, Vector3 b, out Matrix result)
        {
            // Rotates about the axis perpendicular to both vectors by the angle between them.
            Vector3 cross = Vector3.Cross(a, b);
            Matrix.RotationAxis(ref cross, AngleBetween(a, b), out result);
        }

        public static Point Add(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y);
        }

        public static Point Subtract(Point a, Point b)
        {
            return new Point(a.X - b.X, a.Y - b.Y);
        }

        public static double Mean(List<double> frameTimes)
        {
            // An empty list divides 0 by 0 and gives NaN.
            double sum = 0;

            foreach (double Ti in frameTimes)
            {
                sum += Ti;
            }
            return sum / frameTimes.Count;
        }

        public static double StandardDeviation(List<double> frameTimes)
        {
            double means = Mean(frameTimes);

            double[] deviation = new double[frameTimes.Count];

            double deviationSum = 0;

            for (int i = 0; i < frameTimes.Count; i++)
            {
                deviation[i] = (frameTimes[i] - means) * (frameTimes[i] - means);
                deviationSum += deviation[i];
            }
            // This is the sample deviation, dividing by n-1; a single value returns 0 instead of
            // dividing by zero.
            int f = (frameTimes.Count - 1);
            if (f == 0)
                return 0;
            return Math.Sqrt(deviationSum / f);
        }

        public static double Max(List<double> frameTimes)
        {
            // Because it starts at 0, a list of only negative values, or an empty one, returns 0.
            double Max = 0;
            foreach (double Ti in frameTimes)
            {
                Max = Math.Max(Ti, Max);
            }
            return Max;
        }

        public static void GetPerpendicularVector(ref Vector3 a, out Vector3 result)
        {
            Vector3 alt = new Vector3(-a.Y, -a.Z, -a.X);
            // A cross product is perpendicular to a: for a = (1,0,0), alt is (0,0,-1) and the
            // result is (0,1,0).
            Vector3.Cross(ref a, ref alt, out result);
        }

        public static float Clamp(float x, float lower, float upper)
        {
            if (x < lower)
                return lower;
            if (x > upper)
                return upper;
            return x;
        }

        public static void Clamp(ref float nr, float lower, float upper)
        {
            nr = Clamp(nr, lower, upper);
        }

        public static float AbsClamp(float x, float absValue)
        {
            // Limits x to -absValue..absValue; for example, AbsClamp(-7, 5) = -5.
            return Clamp(x, -absValue, absValue);
        }

        public static void AbsClamp(ref float nr, float abs)
        {
            nr = AbsClamp(nr, abs);
        }

        /// <summary>
        /// Sets a matrix to be a rotation matrix.
        /// </summary>
        internal static void Rotation(ref Vector3 right, ref Vector3 up, ref Vector3 forward, out Matrix trans)
        {
            // Rows 1 to 3 take right, up and forward, while the fourth row and column stay as in
            // identity, so there is no translation.
            trans = Matrix.Identity;
            trans.M11 = right.X;
            trans.M12 = right.Y;
            trans.M13 = right.Z;
            trans.M21 = up.X;
            trans.M22 = up.Y;
            trans.M23 = up.Z;
            trans.M31 = forward.X;
            trans.M32 = forward.Y;
            trans.M33 = forward.Z;
        }

        internal static void GetRotationComponent(ref Matrix trans, out Matrix rot)
        {
            rot = trans;
            // Clearing the translation row and the fourth column keeps only the upper 3x3, which
            // still includes any scaling.
            rot.M41 = rot.M42 = rot.M43 = 0;
            rot.M14 = rot.M24 = rot.M34 = 0;
            rot.M44 = 1;
        }

        internal static Matrix ScalingMatrix(float scaling)
        {
            return Matrix.Scaling(scaling, scaling, scaling);
        }

        public static float Average(float a, float b)
        {
            float sum = (a + b);
            if (sum == 0)
                return 0;
            return sum / 2;
        }

        public static Vector3 SmoothStep(Vector3 a, Vector3 b, float ratio)
        {
            return new Vector3(SmoothStep(a.X,b.X,ratio),SmoothStep(a.Y,b.Y,ratio),SmoothStep(a.Z,b.Z,ratio));
        }
    }
}
