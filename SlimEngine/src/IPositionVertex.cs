/*
 * Gives a vertex a readable and writable Vector3 position.
 */
using SlimDX;

namespace SlimEngine
{
    public interface IPositionVertex
    {
        Vector3 Position { get; set; }
    }
}
