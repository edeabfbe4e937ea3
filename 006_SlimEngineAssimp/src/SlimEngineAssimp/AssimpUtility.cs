using SlimDX;

namespace SlimEngineAssimp
{
    static class AssimpUtility
    {
        /// <summary>
        /// A null vector becomes zero.
        /// </summary>
        public static Vector3 ToVector(aiVector3D vector)
        {
            if (vector == null)
                return Vector3.Zero;
            return new Vector3(vector.x, vector.y, vector.z);
        }
		public static Vector3 ToVector(aiVector3D vector, float scaling)
        {
            if (vector == null)
                return Vector3.Zero;
            return new Vector3(vector.x * scaling, vector.y * scaling, vector.z * scaling);
        }

        /// <summary>
        /// Copies the components in matching order: row a goes to M11..M14, row d to M41..M44.
        /// </summary>
        public static Matrix ToMatrix(aiMatrix4x4 aimat)
        {
            return new Matrix()
            {
                M11 = aimat.a1,
                M12 = aimat.a2,
                M13 = aimat.a3,
                M14 = aimat.a4,
                M21 = aimat.b1,
                M22 = aimat.b2,
                M23 = aimat.b3,
                M24 = aimat.b4,
                M31 = aimat.c1,
                M32 = aimat.c2,
                M33 = aimat.c3,
                M34 = aimat.c4,
                M41 = aimat.d1,
                M42 = aimat.d2,
                M43 = aimat.d3,
                M44 = aimat.d4
            };
        }

		/// <summary>
		/// Color4's constructor takes alpha first, so the order here is a, r, g, b.
		/// </summary>
		public static Color4 ToColor(aiColor4D c)
		{
			return new Color4(c.a, c.r, c.g, c.b);
		}
    }
}
