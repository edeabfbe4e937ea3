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
        private int diffuse;

        public PositionDiffuseVertex(float x, float y, float z, Color4 color) {
            position = new Vector3(x, y, z);
            this.diffuse = color.ToArgb();
        }

        #region IPositionVertex Members

        public Vector3 Position { get { return position; } set { position = value; } }

        #endregion

        #region IDiffuseVertex Members
        /// <summary>
        /// Kept packed as 0xAARRGGBB, the 4-byte colour that the format's Diffuse flag reads.
        /// </summary>
        public Color4 Diffuse { get => new Color4(System.Drawing.Color.FromArgb(diffuse)); set => diffuse = value.ToArgb(); }
        #endregion

        #region IVertex Members

        public int Size => size;
        /// <summary>
        /// The marshalled stride is 16 bytes: 12 for the position plus 4 for a packed colour.
        /// </summary>
        public readonly static int size = Marshal.SizeOf(typeof(PositionDiffuseVertex));

        #endregion

        #region IVertexType Members
        public VertexFormat Format => format;
        public VertexElement[] Elements => elements;

        public static VertexElement[] elements = new VertexElement[] {
            new VertexElement(0, 0, DeclarationType.Float3,
                DeclarationMethod.Default, DeclarationUsage.Position, 0),
            new VertexElement(0, 12, DeclarationType.Color,
                DeclarationMethod.Default, DeclarationUsage.Color, 0),
            VertexElement.VertexDeclarationEnd,
        };

        /// <summary>
        /// This flexible format describes the diffuse colour as a packed 32-bit value, as the
        /// struct stores it and the declaration above reads it.
        /// </summary>
        public readonly static VertexFormat format = VertexFormat.Position | VertexFormat.Diffuse;

        #endregion
    }
}
