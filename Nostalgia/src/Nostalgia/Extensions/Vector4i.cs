using System.Runtime.InteropServices;

namespace Nostalgia.Extensions
{
    /// <summary>
    /// Four ints laid out one after another (16 bytes), as an int4 member of a uniform buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector4i
    {
        public int X;
        public int Y;
        public int Z;
        public int W;

        public Vector4i(int x, int y, int z, int w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }
}
