// Stand-in for SlimDX.Matrix: a row-major 4x4 float matrix (64 bytes, Direct3D's layout) for row
// vectors, doing real matrix math with Direct3D's left-handed conventions.
using System;

namespace SlimDX
{
	public struct Matrix : IEquatable<Matrix>
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static Matrix Identity
		{
			get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; }
		}

		/// <summary>
		/// This indexer is private here, and it maps row * 4 + column straight onto a field, so (0,
		/// 5) reads M22 and anything outside 0..14 falls to M44. SlimDX's public indexer throws
		/// ArgumentOutOfRangeException for a row or column outside 0..3.
		/// </summary>
		float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
					case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
					case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
					case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: M11 = value; break; case 1: M12 = value; break; case 2: M13 = value; break; case 3: M14 = value; break;
					case 4: M21 = value; break; case 5: M22 = value; break; case 6: M23 = value; break; case 7: M24 = value; break;
					case 8: M31 = value; break; case 9: M32 = value; break; case 10: M33 = value; break; case 11: M34 = value; break;
					case 12: M41 = value; break; case 13: M42 = value; break; case 14: M43 = value; break; default: M44 = value; break;
				}
			}
		}

		public static Matrix operator *(Matrix left, Matrix right)
		{
			Matrix result = new Matrix();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					result[r, c] = left[r, 0] * right[0, c] + left[r, 1] * right[1, c] + left[r, 2] * right[2, c] + left[r, 3] * right[3, c];
			return result;
		}

		public static Matrix Translation(float x, float y, float z)
		{
			Matrix result = Identity;
			result.M41 = x;
			result.M42 = y;
			result.M43 = z;
			return result;
		}

		public static Matrix Translation(Vector3 amount)
		{
			return Translation(amount.X, amount.Y, amount.Z);
		}

		public static Matrix Scaling(float x, float y, float z)
		{
			return new Matrix { M11 = x, M22 = y, M33 = z, M44 = 1 };
		}

		/// <summary>
		/// Rotates by angle (radians) about the normalized axis, clockwise when looking along the
		/// axis toward the origin (Direct3D's left-handed sense: about Z, +X turns toward +Y).
		/// </summary>
		public static void RotationAxis(ref Vector3 axis, float angle, out Matrix result)
		{
			Vector3 a = axis;
			a.Normalize();
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle), t = 1 - c;
			result = Identity;
			result.M11 = t * a.X * a.X + c; result.M12 = t * a.X * a.Y + s * a.Z; result.M13 = t * a.X * a.Z - s * a.Y;
			result.M21 = t * a.X * a.Y - s * a.Z; result.M22 = t * a.Y * a.Y + c; result.M23 = t * a.Y * a.Z + s * a.X;
			result.M31 = t * a.X * a.Z + s * a.Y; result.M32 = t * a.Y * a.Z - s * a.X; result.M33 = t * a.Z * a.Z + c;
		}

		/// <summary>
		/// Roll about Z first, then pitch about X, then yaw about Y.
		/// </summary>
		public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
		{
			Vector3 x = new Vector3(1, 0, 0), y = new Vector3(0, 1, 0), z = new Vector3(0, 0, 1);
			Matrix r, p, w;
			RotationAxis(ref z, roll, out r);
			RotationAxis(ref x, pitch, out p);
			RotationAxis(ref y, yaw, out w);
			return r * p * w;
		}

		public static void Transpose(ref Matrix matrix, out Matrix result)
		{
			result = new Matrix();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					result[r, c] = matrix[c, r];
		}

		/// <summary>
		/// Left-handed view matrix: the camera at eye looks along +Z towards target.
		/// </summary>
		public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
		{
			Vector3 zAxis = target - eye;
			zAxis.Normalize();
			Vector3 xAxis = Vector3.Cross(up, zAxis);
			xAxis.Normalize();
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return new Matrix
			{
				M11 = xAxis.X, M12 = yAxis.X, M13 = zAxis.X,
				M21 = xAxis.Y, M22 = yAxis.Y, M23 = zAxis.Y,
				M31 = xAxis.Z, M32 = yAxis.Z, M33 = zAxis.Z,
				M41 = -Vector3.Dot(xAxis, eye), M42 = -Vector3.Dot(yAxis, eye), M43 = -Vector3.Dot(zAxis, eye), M44 = 1
			};
		}

		/// <summary>
		/// Left-handed perspective projection; depth maps znear..zfar to 0..1.
		/// </summary>
		public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
		{
			float yScale = (float)(1.0 / Math.Tan(fov * 0.5));
			return new Matrix
			{
				M11 = yScale / aspect,
				M22 = yScale,
				M33 = zfar / (zfar - znear), M34 = 1,
				M43 = -znear * zfar / (zfar - znear)
			};
		}

		/// <summary>
		/// Gauss-Jordan elimination with partial pivoting; a singular matrix gives NaN or infinite
		/// entries.
		/// </summary>
		public static Matrix Invert(Matrix matrix)
		{
			double[,] a = new double[4, 8];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++) a[r, c] = matrix[r, c];
				a[r, 4 + r] = 1;
			}
			for (int col = 0; col < 4; col++)
			{
				int pivot = col;
				for (int r = col + 1; r < 4; r++)
					if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
				for (int c = 0; c < 8; c++)
				{
					double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t;
				}
				double d = a[col, col];
				for (int c = 0; c < 8; c++) a[col, c] /= d;
				for (int r = 0; r < 4; r++)
				{
					if (r == col) continue;
					double f = a[r, col];
					for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
				}
			}
			Matrix result = new Matrix();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					result[r, c] = (float)a[r, 4 + c];
			return result;
		}

		public static bool Equals(ref Matrix value1, ref Matrix value2)
		{
			for (int i = 0; i < 16; i++)
				if (value1[i / 4, i % 4] != value2[i / 4, i % 4]) return false;
			return true;
		}

		public bool Equals(Matrix other)
		{
			return Equals(ref this, ref other);
		}

		public override bool Equals(object obj)
		{
			return obj is Matrix && Equals((Matrix)obj);
		}

		public override int GetHashCode()
		{
			int hash = 17;
			for (int i = 0; i < 16; i++) hash = hash * 31 + this[i / 4, i % 4].GetHashCode();
			return hash;
		}
	}
}
