using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    /// <summary>
    /// Vertex of position, normal, a float RGBA colour and one 2D texture coordinate, 48 bytes per
    /// vertex (3 + 3 + 4 + 2 floats).
    /// </summary>
    struct PositionNormalDiffuseTextured : IVertexType, ITexturedVertex, IPositionVertex
    {
        private Vector3 position;
        private Vector3 normal;
        private Color4 diffuse;
        private float tu;
        private float tv;

        public Vector3 Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        public Vector3 Normal
        {
            get { return this.normal; }
            set { this.normal = value; }
        }

        public Color4 Diffuse
        {
            get { return this.diffuse; }
            set { this.diffuse = value; }
        }

        public float Tu
        {
            get { return this.tu; }
            set { this.tu = value; }
        }

        public float Tv
        {
            get { return this.tv; }
            set { this.tv = value; }
        }

        public VertexFormat Format { get { return format; } }

        public VertexElement[] Elements { get { return elements; } }

        /// <summary>
        /// Byte offsets: position at 0, normal at 12, colour at 24, texture coordinate at 40. The
        /// colour is Float4 here, to match the 16-byte Color4 field.
        /// </summary>
        public static VertexElement[] elements = new VertexElement[]
        {
            new VertexElement(0, sizeof(float) * 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
            new VertexElement(0, sizeof(float) * 3, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0),
            new VertexElement(0, sizeof(float) * 6, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.Color, 0),
            new VertexElement(0, sizeof(float) * 10, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
            VertexElement.VertexDeclarationEnd
        };

        /// <summary>
        /// The Diffuse flag in this fixed-function format implies a packed 4-byte colour. That
        /// differs from the 16-byte Color4 in the declaration above, so these vertices need the
        /// Elements declaration.
        /// </summary>
        public static readonly VertexFormat format = VertexFormat.PositionNormal | VertexFormat.Diffuse | VertexFormat.Texture1;
    }
}
