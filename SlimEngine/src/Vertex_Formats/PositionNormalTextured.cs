/*
 * Describes a vertex made of a position, a normal and one 2D texture coordinate, and exposes both
 * a vertex declaration and the matching fixed-function format.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine.Vertex_Formats
{
    public struct PositionNormalTextured : IVertexType, ITexturedVertex, IPositionVertex
    {
        private Vector3 position;
        private Vector3 normal;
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
        /// Byte offsets are position at 0, normal at 12 and texture coordinate at 24, making 32
        /// bytes per vertex in the struct's field order.
        /// </summary>
        public static VertexElement[] elements = new VertexElement[]
        {
            new VertexElement(0, sizeof(float) * 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
            new VertexElement(0, sizeof(float) * 3, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0),
            new VertexElement(0, sizeof(float) * 6, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
            VertexElement.VertexDeclarationEnd
        };

        /// <summary>
        /// PositionNormal with one texture coordinate set describes the same layout as the
        /// declaration, so either can be used to draw these vertices.
        /// </summary>
        public static readonly VertexFormat format = VertexFormat.PositionNormal | VertexFormat.Texture1;
    }
}
