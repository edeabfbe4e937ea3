using SlimDX;
using SlimDX.Direct3D9;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace SlimEngine {
    /// <summary>
    /// Vertex with position and diffuse/color data.
    /// </summary>
    public struct PositionDiffuseVertex : IVertexType, IDiffuseVertex, IPositionVertex {
        private Vector3 position;
        private Color4 diffuse;

        public PositionDiffuseVertex(float x, float y, float z, Color4 color) {
            position = new Vector3(x, y, z);
            this.diffuse = color;
        }

        #region IPositionVertex Members

        public Vector3 Position { get { return position; } set { position = value; } }

        #endregion

        #region IDiffuseVertex Members
        public Color4 Diffuse { get => diffuse; set => diffuse = value; }
        #endregion

        #region IVertex Members

        public int Size => size;
        /// <summary>
        /// The marshalled stride is 28 bytes: 12 for the position plus 16 for a float4 colour.
        /// </summary>
        public readonly static int size = Marshal.SizeOf(typeof(PositionDiffuseVertex));

        #endregion

        #region IVertexType Members
        public VertexFormat Format => format;
        public VertexElement[] Elements => elements;

        public static VertexElement[] elements = new VertexElement[] {
            new VertexElement(0, 0, DeclarationType.Float3,
                DeclarationMethod.Default, DeclarationUsage.Position, 0),
            new VertexElement(0, 12, DeclarationType.Float4,
                DeclarationMethod.Default, DeclarationUsage.Color, 0),
            VertexElement.VertexDeclarationEnd,
        };

        /// <summary>
        /// This flexible format describes the diffuse colour as a packed 32-bit value, while the
        /// struct stores four floats; the declaration above matches the memory layout.
        /// </summary>
        public readonly static VertexFormat format = VertexFormat.Position | VertexFormat.Diffuse;

        #endregion
    }
}
