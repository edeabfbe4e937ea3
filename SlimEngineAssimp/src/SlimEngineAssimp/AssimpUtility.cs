/*
 * Converts Assimp value types to SlimDX ones: vectors, optionally scaled, with null giving zero;
 * 4x4 matrices; and RGBA colours.
 */
using SlimDX;

namespace SlimEngineAssimp
{
    static class AssimpUtility
    {
        public static Vector3 ToVector(aiVector3D vector)
        {
            if (vector == null)
                return Vector3.Zero;
            return new Vector3(vector.x, vector.y, vector.z);
        }
		/// <summary>
		/// Scales each component uniformly: (100, 0, 50) with scaling 0.01 gives (1, 0, 0.5).
		/// </summary>
		public static Vector3 ToVector(aiVector3D vector, float scaling)
        {
            if (vector == null)
                return Vector3.Zero;
            return new Vector3(vector.x * scaling, vector.y * scaling, vector.z * scaling);
        }

        /// <summary>
        /// Transposes: Assimp keeps the translation in column 4 (a4, b4, c4), Direct3D in row 4
        /// (M41..M43), so column a goes to M11..M14 and column 4 to M41..M44.
        /// </summary>
        public static Matrix ToMatrix(aiMatrix4x4 aimat)
        {
            return new Matrix()
            {
                M11 = aimat.a1,
                M12 = aimat.b1,
                M13 = aimat.c1,
                M14 = aimat.d1,
                M21 = aimat.a2,
                M22 = aimat.b2,
                M23 = aimat.c2,
                M24 = aimat.d2,
                M31 = aimat.a3,
                M32 = aimat.b3,
                M33 = aimat.c3,
                M34 = aimat.d3,
                M41 = aimat.a4,
                M42 = aimat.b4,
                M43 = aimat.c4,
                M44 = aimat.d4
            };
        }

		public static Color4 ToColor(aiColor4D c)
		{
			// Color4's constructor takes alpha first, so the components are passed as a, r, g, b.
			return new Color4(c.a, c.r, c.g, c.b);
		}
    }
}
