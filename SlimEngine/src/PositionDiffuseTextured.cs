/*
 * Vertex with a position, a packed colour and one texture coordinate pair. Its layout is given
 * both as a fixed-function format and as an equivalent element declaration.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine {
	public struct PositionDiffuseTextured : IVertexType, ITexturedVertex, IPositionVertex {
		Vector3 position;
		int diffuse;
		float tu, tv;

		// IPositionVertex stuff

		public Vector3 Position { get { return position; } set { position = value;  } }
		/// <summary>
		/// Kept packed as 0xAARRGGBB, the 4-byte colour that the format's Diffuse flag reads.
		/// </summary>
		public Color4 Diffuse { get { return new Color4(System.Drawing.Color.FromArgb(diffuse)); } set { diffuse = value.ToArgb(); } }
		public float Tu { get { return tu; } set { tu = value; } }
		public float Tv { get { return tv; } set { tv = value; } }
			
		// IVertexType stuff

		public VertexFormat Format { get { return format; }}
		public VertexElement[] Elements { get { return elements; }}

		public static readonly VertexFormat format = VertexFormat.Position | VertexFormat.Diffuse | VertexFormat.Texture1;
		/// <summary>
		/// Offsets follow the field sizes: three floats take 12 bytes, so the 4-byte colour starts
		/// at 12 and the texture pair at 16, giving a 24-byte vertex.
		/// </summary>
		public static VertexElement[] elements = new VertexElement[]
 		{	// stream, offset, type, method, usage
			new VertexElement(0, 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
			new VertexElement(0, 12, DeclarationType.Color, DeclarationMethod.Default, DeclarationUsage.Color, 0),
			new VertexElement(0, 16, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
			VertexElement.VertexDeclarationEnd
 		};
	}
}
