/*
 * Gives a vertex a readable and writable Color4 diffuse color.
 */
using SlimDX;

namespace SlimEngine
{
    public interface IDiffuseVertex
    {
        Color4 Diffuse { get; set; }
    }
}
