using System.Linq;
using SlimDX.Direct3D9;

namespace FWSim
{
    public static class Utility
    {
        /// <summary>
        /// True when both arrays hold equal elements in the same order; two null arrays are equal,
        /// one null array is not.
        /// </summary>
        public static bool ArrayEquals(VertexElement[] a, VertexElement[] b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            return a.SequenceEqual(b);
        }
    }
}
