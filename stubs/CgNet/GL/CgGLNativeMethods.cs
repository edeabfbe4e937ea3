// Stand-in for the Cg runtime's OpenGL entry points (CgNet.GL.CgGLNativeMethods): plain; a
// stand-in Cg buffer's handle is its GL buffer object's name.
using System;

namespace CgNet.GL
{
    public static class CgGLNativeMethods
    {
        public static int cgGLGetBufferObject(IntPtr buffer)
        {
            return buffer.ToInt32();
        }
    }
}
