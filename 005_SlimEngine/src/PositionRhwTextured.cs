using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    /// <summary>
    /// Texture vertices without lightning and in 2D. Usefull for rendering Overlays with 3D settings off.
    /// </summary>
    public struct PositionRhwTextured : IVertexType, ITexturedVertex, IPositionVertex
    {
        public static readonly int size = Marshal.SizeOf(typeof(PositionRhwTextured));

        /// <summary>
        /// Declares only x, y and z as PositionTransformed with no separate rhw, so the declaration
        /// and format describe the same 20-byte layout.
        /// </summary>
        public static VertexElement[] elements = new VertexElement[]
		{
			new VertexElement(0, 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.PositionTransformed, 0),
			new VertexElement(0, 12, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
			VertexElement.VertexDeclarationEnd
		};

        /// <summary>
        /// The FVF is Position, not PositionRhw, so drawing with the FVF alone treats these as
        /// untransformed vertices. Only the declaration marks them as transformed.
        /// </summary>
        public static readonly VertexFormat format = VertexFormat.Position | VertexFormat.Texture1;

        public PositionRhwTextured(float x, float y, float z, float tu, float tv)
        {
            position = new Vector3(x, y, z);
            this.tu = tu;
            this.tv = tv;
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Here the texture coordinates come before position in memory, while elements put position
        /// at offset 0. Field order decides the actual byte layout.
        /// </summary>
        private float tu;
        private float tv;
        Vector3 position;

        #region ITexturedVertex Members

        public float Tu
        {
            get { return tu; }
            set { tu = value; }
        }

        public float Tv
        {
            get { return tv; }
            set { tv = value; }
        }

        #endregion

        #region IVertexType Members

        public int Size
        {
            get { return size; }
        }

        public VertexFormat Format
        {
            get { return format; }
        }

        public VertexElement[] Elements
        {
            get { return elements; }
        }

        #endregion
    }
}
