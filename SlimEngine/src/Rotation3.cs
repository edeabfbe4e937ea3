using SlimDX;

namespace SlimEngine {
	/// <summary>
	/// Rotation3 defines rotation in 3d space along xyz axes.
	/// Angles are given in radians.
	/// </summary>
	public struct Rotation3 {
		float x;
		public float XAxis { get { return x; } set { x = value; } }
		float y;
		public float YAxis { get { return y; } set { y = value; } }
		float z;
		public float ZAxis { get { return z; } set { z = value; } }
		/// <summary>
		/// Returns the equivalent matrix.
		/// </summary>
		public Matrix Matrix{
			get {
				// Axis order maps to yaw about Y, pitch about X and roll about Z.
				return Matrix.RotationYawPitchRoll(YAxis, XAxis, ZAxis);
			}
		}

		/// <summary>
		/// Initializes a rotation thing. Uses radians as angles.
		/// </summary>
		public Rotation3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}
