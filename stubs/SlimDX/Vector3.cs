// Stand-in for SlimDX.Vector3: a three-component float vector (12 bytes, Direct3D's layout) doing
// real vector math.
using System;

namespace SlimDX
{
	public struct Vector3 : IEquatable<Vector3>
	{
		public float X;
		public float Y;
		public float Z;

		public static readonly Vector3 Zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public float Length()
		{
			return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
		}

		/// <summary>
		/// Divides by the length, so a zero vector becomes NaN.
		/// </summary>
		public void Normalize()
		{
			// A length of 0 divides to NaN here, whereas SlimDX's Normalize returns early and
			// leaves a zero vector unchanged.
			float length = Length();
			X /= length;
			Y /= length;
			Z /= length;
		}

		public static float Dot(Vector3 left, Vector3 right)
		{
			return left.X * right.X + left.Y * right.Y + left.Z * right.Z;
		}

		public static Vector3 Cross(Vector3 left, Vector3 right)
		{
			return new Vector3(left.Y * right.Z - left.Z * right.Y, left.Z * right.X - left.X * right.Z, left.X * right.Y - left.Y * right.X);
		}

		public static void Cross(ref Vector3 left, ref Vector3 right, out Vector3 result)
		{
			result = Cross(left, right);
		}

		/// <summary>
		/// Transforms (x, y, z, 1) by the matrix and divides by the resulting w.
		/// </summary>
		public static Vector3 TransformCoordinate(Vector3 coord, Matrix m)
		{
			float w = coord.X * m.M14 + coord.Y * m.M24 + coord.Z * m.M34 + m.M44;
			return new Vector3(
				(coord.X * m.M11 + coord.Y * m.M21 + coord.Z * m.M31 + m.M41) / w,
				(coord.X * m.M12 + coord.Y * m.M22 + coord.Z * m.M32 + m.M42) / w,
				(coord.X * m.M13 + coord.Y * m.M23 + coord.Z * m.M33 + m.M43) / w);
		}

		public static void TransformCoordinate(ref Vector3 coord, ref Matrix m, out Vector3 result)
		{
			result = TransformCoordinate(coord, m);
		}

		/// <summary>
		/// Maps a point in viewport coordinates (pixels, depth in minZ..maxZ) back through the
		/// inverse of worldViewProjection.
		/// </summary>
		public static Vector3 Unproject(Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, Matrix worldViewProjection)
		{
			Vector3 clip = new Vector3(
				(vector.X - x) / width * 2f - 1f,
				1f - (vector.Y - y) / height * 2f,
				(vector.Z - minZ) / (maxZ - minZ));
			return TransformCoordinate(clip, Matrix.Invert(worldViewProjection));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
		public static Vector3 operator /(Vector3 a, float s) { return new Vector3(a.X / s, a.Y / s, a.Z / s); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.Equals(b); }
		public static bool operator !=(Vector3 a, Vector3 b) { return !a.Equals(b); }

		public bool Equals(Vector3 other)
		{
			return X == other.X && Y == other.Y && Z == other.Z;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3 && Equals((Vector3)obj);
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2}", X, Y, Z);
		}
	}
}
