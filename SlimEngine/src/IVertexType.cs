/*
 * Describes a vertex type by its format flags and declaration elements.
 */
using SlimDX.Direct3D9;

namespace SlimEngine
{
    public interface IVertexType
    {
        VertexFormat Format { get; }
        VertexElement[] Elements { get; }
    }
}
