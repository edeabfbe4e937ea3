// Stand-in for a Cg buffer (CgNet.Buffer): plain, a GL buffer object that holds a copy of the data
// it was created with, as the Cg GL runtime makes one.
using System;
using OpenTK.Graphics.OpenGL;
using OpenGL = OpenTK.Graphics.OpenGL.GL;

namespace CgNet
{
    public class Buffer : IDisposable
    {
        private readonly int bufferObject;

        private Buffer(int bufferObject)
        {
            this.bufferObject = bufferObject;
        }

        /// <summary>The GL buffer object's name.</summary>
        public IntPtr Handle
        {
            get { return new IntPtr(bufferObject); }
        }

        /// <summary>Copies size bytes from data; a GL context must be current.</summary>
        public static Buffer Create(Context context, int size, IntPtr data, BufferUsage usage)
        {
            int bufferObject = OpenGL.GenBuffer();
            OpenGL.BindBuffer(BufferTarget.UniformBuffer, bufferObject);
            OpenGL.BufferData(BufferTarget.UniformBuffer, new IntPtr(size), data,
                usage == BufferUsage.StaticDraw ? BufferUsageHint.StaticDraw :
                usage == BufferUsage.DynamicDraw ? BufferUsageHint.DynamicDraw : BufferUsageHint.StreamDraw);
            OpenGL.BindBuffer(BufferTarget.UniformBuffer, 0);

            return new Buffer(bufferObject);
        }

        public void Dispose()
        {
            OpenGL.DeleteBuffer(bufferObject);
        }
    }
}
