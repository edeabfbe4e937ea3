/*
 * Vertex type holding only a position, which it describes to Direct3D 9 both as a flexible vertex
 * format and as a vertex declaration.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine {
    /// <summary>
    /// Vertex with position data.
    /// </summary>
    public struct PositionVertex : IVertexType, IPositionVertex {

        private Vector3 position;

        public PositionVertex(float x, float y, float z) {
            position = new Vector3(x, y, z);
        }

        #region IPositionVertex Members
        public Vector3 Position { get { return position; } set { position = value; } }
        #endregion

        #region IVertexType Members
        public VertexFormat Format => VertexFormat.Position;
        public VertexElement[] Elements => elements;

        /// <summary>
        /// Declares a single three-float position at offset 0 of stream 0, which covers the whole
        /// 12-byte struct. The end marker closes the declaration.
        /// </summary>
        public static VertexElement[] elements = new VertexElement[] {
            new VertexElement(0, 0, DeclarationType.Float3,
                DeclarationMethod.Default, DeclarationUsage.Position, 0),
            // VertexElement is a struct, so it cannot be null
            VertexElement.VertexDeclarationEnd,
        };

        #endregion
    }
}
