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
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
