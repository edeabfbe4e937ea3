// Stand-in for the Cg runtime's OpenGL program calls (CgNet.GL.CgGLProgram): plain, loading and
// binding a program run no shading and draw nothing.
namespace CgNet.GL
{
    public static class CgGLProgram
    {
        public static void Load(Program program)
        {
        }

        public static void Bind(Program program)
        {
        }
    }
}
