// Stand-in for the Cg runtime's OpenGL parameter calls (CgNet.GL.CgGLParameter): plain, a matrix
// array or texture set on a parameter is kept as its value; vertex attribute pointers are left to
// the GL calls the caller makes itself.
using System;
using OpenTK;

namespace CgNet.GL
{
    public static class CgGLParameter
    {
        public static void EnableClientState(Parameter parameter)
        {
        }

        public static void SetPointer(Parameter parameter, int size, DataType type, int stride, IntPtr pointer)
        {
        }

        /// <summary>Keeps length matrices of the array from offset on, as row-major matrices.</summary>
        public static void SetMatrixArray(Parameter parameter, int offset, int length, ref Matrix4[] matrices, Order order)
        {
            Matrix4[] value = new Matrix4[length];
            Array.Copy(matrices, offset, value, 0, length);
            if (order == Order.ColumnMajor)
            {
                for (int i = 0; i < length; i++)
                {
                    value[i].Transpose();
                }
            }
            parameter.Value = value;
        }

        /// <summary>The GL texture object name becomes the sampler parameter's value.</summary>
        public static void SetTexture(Parameter parameter, int texture)
        {
            parameter.Value = texture;
        }
    }
}
