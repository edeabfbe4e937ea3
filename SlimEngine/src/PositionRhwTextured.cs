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
        /// Declares x, y, z and rhw as PositionTransformed, so the declaration and format describe
        /// the same 24-byte layout.
        /// </summary>
        public static VertexElement[] elements = new VertexElement[]
		{
			new VertexElement(0, 0, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.PositionTransformed, 0),
			new VertexElement(0, 16, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
			VertexElement.VertexDeclarationEnd
		};

        /// <summary>
        /// The FVF is PositionRhw, so drawing with the FVF alone also treats these as transformed
        /// vertices, as the declaration does.
        /// </summary>
        public static readonly VertexFormat format = VertexFormat.PositionRhw | VertexFormat.Texture1;

        public PositionRhwTextured(float x, float y, float z, float tu, float tv)
        {
            position = new Vector3(x, y, z);
            rhw = 1;
            this.tu = tu;
            this.tv = tv;
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Position and rhw come first in memory, as elements and format put them at offset 0, then
        /// the texture coordinates. Field order decides the actual byte layout.
        /// </summary>
        Vector3 position;
#pragma warning disable 414 // read by the device from the vertex buffer, not by this code
        private float rhw;
#pragma warning restore 414
        private float tu;
        private float tv;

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
