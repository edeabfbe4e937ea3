/*
 * Vertex struct holding a position and one set of texture coordinates, described both as a
 * declaration (elements) and as an FVF (format). A Vector3 followed by two floats gives 20 bytes,
 * which matches the offsets 0 and 12 in elements.
 */
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    /// <summary>
    /// Vertex type with xyz and UV coords
    /// TEXCOORD0 delcared HLSL TEXCOORD0
    /// POSITION delcared HLSL POSITION
    /// </summary>
    public struct PositionTextured : IVertexType, ITexturedVertex, IPositionVertex
    {
        /// <summary>
        /// Worked out once from the field layout, so adding or removing a field changes it.
        /// </summary>
        public static readonly int size = Marshal.SizeOf(typeof(PositionTextured));

        /// <summary>
        /// The texture coordinates sit at offset 12 only because position is the first field in
        /// memory. Moving the fields around breaks both this table and the format.
        /// </summary>
        public static VertexElement[] elements = new VertexElement[]
		{
			new VertexElement(0, 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
			new VertexElement(0, 12, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
			VertexElement.VertexDeclarationEnd
		};
		
        public static readonly VertexFormat format = VertexFormat.Position | VertexFormat.Texture1;

        Vector3 position;

        public PositionTextured(float x, float y, float z, float tu, float tv)
        {
            this.position = new Vector3(x, y, z);
            this.tu = tu;
            this.tv = tv;
        }

        public PositionTextured(Vector3 position, float tu, float tv)
            : this(position.X, position.Y, position.Z, tu, tv)
        {
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Declared after position so these follow it in memory, where elements and format expect
        /// them.
        /// </summary>
        private float tu, tv;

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

        /// <summary>
        /// Prints the position only and leaves out the texture coordinates.
        /// </summary>
        public override string ToString()
        {
            return Position.ToString();
        }
    }
}
