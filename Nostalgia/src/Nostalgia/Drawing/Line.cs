using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Nostalgia.Drawing
{
    /// <summary>
    /// Debug line segment. Draw transforms both points on the CPU into clip space and draws them
    /// with whatever program is bound: position in attribute 0, the colour as constant attribute 1.
    /// The GL buffers are made on the first Draw, so a line can be built without a context.
    /// </summary>
    public class Line
    {
        private Vector4 color = new Vector4(1, 1, 1, 1);
        private Vector4 endPoint;
        private Vector4 startPoint;
        private Vector4[] clipSpacePoints = new Vector4[2];
        private int vertexArray = -1;
        private int vertexBuffer = -1;

        public Line(Vector4 startPoint, Vector4 endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        public Vector4 Color
        {
            get { return color; }
            set { color = value; }
        }

        public void Draw(ref Matrix4 modelViewProjectionMatrix)
        {
            if (vertexArray == -1)
            {
                GL.GenVertexArrays(1, out vertexArray);
                GL.GenBuffers(1, out vertexBuffer);
            }

            // Row vectors, as everywhere in the engine: the point is multiplied from the left.
            clipSpacePoints[0] = Vector4.Transform(startPoint, modelViewProjectionMatrix);
            clipSpacePoints[1] = Vector4.Transform(endPoint, modelViewProjectionMatrix);

            GL.BindVertexArray(vertexArray);
            GL.BindBuffer(BufferTarget.ArrayBuffer, vertexBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(2 * Vector4.SizeInBytes), clipSpacePoints, BufferUsageHint.StreamDraw);
            GL.EnableVertexAttribArray(0);
            GL.VertexAttribPointer(0, 4, VertexAttribPointerType.Float, false, Vector4.SizeInBytes, 0);
            GL.VertexAttrib4(1, color.X, color.Y, color.Z, color.W);
            GL.DrawArrays(BeginMode.Lines, 0, 2);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindVertexArray(0);
        }
    }
}
