using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    /// <summary>
    /// Vertex of position, normal, a packed ARGB colour and one 2D texture coordinate, 36 bytes per
    /// vertex (3 + 3 floats, 4 colour bytes, 2 floats).
    /// </summary>
    struct PositionNormalDiffuseTextured : IVertexType, ITexturedVertex, IPositionVertex
    {
        private Vector3 position;
        private Vector3 normal;
        private int diffuse;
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
            get { return new Color4(System.Drawing.Color.FromArgb(this.diffuse)); }
            set { this.diffuse = value.ToArgb(); }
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
        /// Byte offsets: position at 0, normal at 12, colour at 24, texture coordinate at 28. The
        /// colour is the packed 4-byte Color, to match the int field.
        /// </summary>
        public static VertexElement[] elements = new VertexElement[]
        {
            new VertexElement(0, sizeof(float) * 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
            new VertexElement(0, sizeof(float) * 3, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0),
            new VertexElement(0, sizeof(float) * 6, DeclarationType.Color, DeclarationMethod.Default, DeclarationUsage.Color, 0),
            new VertexElement(0, sizeof(float) * 7, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
            VertexElement.VertexDeclarationEnd
        };

        /// <summary>
        /// The Diffuse flag in this fixed-function format implies a packed 4-byte colour, the same
        /// as the declaration above, so either can be used to draw these vertices.
        /// </summary>
        public static readonly VertexFormat format = VertexFormat.PositionNormal | VertexFormat.Diffuse | VertexFormat.Texture1;
    }
}
