/*
 * Adds, subtracts and scales in double precision. The ref/out Add and Multiply write into a result
 * the caller holds, and the + and * operators go through them. Conversions to and from Vector3 are
 * explicit in both directions.
 */
using SlimDX;

namespace SlimEngine
{
    /// <summary>
    /// Double-precision 3D vector, so that long integrations do not lose precision; it converts to
    /// and from the single-precision Vector3.
    /// </summary>
    public struct Vector3Double
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3Double(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static void Add(ref Vector3Double left, ref Vector3Double right, out Vector3Double result)
        {
            result = new Vector3Double(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public static void Multiply(ref Vector3Double value, double scale, out Vector3Double result)
        {
            result = new Vector3Double(value.X * scale, value.Y * scale, value.Z * scale);
        }

        public static Vector3Double operator +(Vector3Double left, Vector3Double right)
        {
            Vector3Double result;
            Add(ref left, ref right, out result);
            return result;
        }

        /// <summary>
        /// Subtraction builds its result directly and has no ref/out counterpart.
        /// </summary>
        public static Vector3Double operator -(Vector3Double left, Vector3Double right)
        {
            return new Vector3Double(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        }

        public static Vector3Double operator *(Vector3Double value, double scale)
        {
            Vector3Double result;
            Multiply(ref value, scale, out result);
            return result;
        }

        /// <summary>
        /// Every float fits exactly in a double, so this direction keeps the value unchanged.
        /// </summary>
        public static explicit operator Vector3Double(Vector3 value)
        {
            return new Vector3Double(value.X, value.Y, value.Z);
        }

        /// <summary>
        /// Each component is rounded to float: a stored 0.1 becomes 0.100000001490116, so
        /// converting back does not give the original double.
        /// </summary>
        public static explicit operator Vector3(Vector3Double value)
        {
            return new Vector3((float)value.X, (float)value.Y, (float)value.Z);
        }
    }
}
