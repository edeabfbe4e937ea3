/*
 * Builds a textured quad from four corner vertices and two triangles, uploads it to GPU buffers
 * under a vertex array object, and draws it with face culling off. A constructor fixes the corner
 * positions and picks one of two texture-coordinate orders. Load must then run once, with the
 * shader whose inputs it wires up, before Draw or ChangeVertexOffset use the buffers.
 * ChangeVertexOffset rewrites only the position buffer, so the texture mapping and index data stay
 * as Load left them. Unload releases the handles Load created.
 */
using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

using Nostalgia.Resources;

namespace Nostalgia.Objects.DrawableObjects.HudObjects
{
    public class Plane
    {
        /// <summary>
        /// Two triangles share the diagonal from corner 0 (lower-left) to corner 2 (upper-right).
        /// Every constructor lists its corners in lower-left, lower-right, upper-right, upper-left
        /// order, so both triangles wind counter-clockwise when the lower bounds are below the
        /// upper ones.
        /// </summary>
        private readonly uint[] indices = new uint[] {
                                        0, 1, 2,
                                        0, 2, 3
                                    };

        /// <summary>
        /// -1 marks a handle not yet generated. Load overwrites it, and Unload checks for it, as it
        /// does for the handles below.
        /// </summary>
        private int elementBuffer = -1;

        private OpenTK.Vector4[] vertices;

        /// <summary>
        /// The default mapping puts texture v=1 on the lower edge and v=0 on the upper edge. The
        /// flip option in each constructor swaps this so that v=0 sits on the lower edge.
        /// </summary>
        private readonly Vector2[] texCoords = new Vector2[] {
                                        new Vector2(0,1),
                                        new Vector2(1,1),
                                        new Vector2(1,0),
                                        new Vector2(0,0)
                                    };
        private int texCoordBuffer = -1;
        private int vertexArray = -1;
        private int vertexBuffer = -1;

        /// <summary>
        /// Covers the square from -1 to 1 on both axes, at z=0 and w=1.
        /// </summary>
        public Plane(bool flip = false)
        {
            vertices = new Vector4[] {  new Vector4(-1,-1,0,1),
                                        new Vector4(1,-1,0,1),
                                        new Vector4(1,1,0,1),
                                        new Vector4(-1,1,0,1)
                                     };

            if (flip)
            {
                texCoords = new Vector2[] {
                                        new Vector2(0,0),
                                        new Vector2(1,0),
                                        new Vector2(1,1),
                                        new Vector2(0,1)
                                    };
            }
        }

        /// <summary>
        /// Centres the quad on the origin with half-width offsetX and half-height offsetY. For
        /// example, 0.5 and 0.25 give x from -0.5 to 0.5 and y from -0.25 to 0.25.
        /// </summary>
        public Plane(float offsetX, float offsetY, bool flip = false)
        {
            vertices = new Vector4[] {  new Vector4(-offsetX,-offsetY,0,1),
                                        new Vector4(offsetX,-offsetY,0,1),
                                        new Vector4(offsetX,offsetY,0,1),
                                        new Vector4(-offsetX,offsetY,0,1)
                                     };

            if (flip)
            {
                texCoords = new Vector2[] {
                                        new Vector2(0,0),
                                        new Vector2(1,0),
                                        new Vector2(1,1),
                                        new Vector2(0,1)
                                    };
            }
        }

        /// <summary>
        /// Takes the four bounds directly, so the quad need not be centred.
        /// </summary>
        public Plane(float lowerX, float upperX, float lowerY, float upperY, bool flip = false)
        {
            vertices = new Vector4[] {  new Vector4(lowerX,lowerY,0,1),
                                        new Vector4(upperX,lowerY,0,1),
                                        new Vector4(upperX,upperY,0,1),
                                        new Vector4(lowerX,upperY,0,1)
                                     };

            if (flip)
            {
                texCoords = new Vector2[] {
                                        new Vector2(0,0),
                                        new Vector2(1,0),
                                        new Vector2(1,1),
                                        new Vector2(0,1)
                                    };
            }
        }

        public void ChangeVertexOffset(float offsetX, float offsetY)
        {
            // Applies the same symmetric rule as the two-offset constructor by passing the negated
            // and plain offsets to the bounds overload.
            ChangeVertexOffset(-offsetX, offsetX, -offsetY, offsetY);
        }
        public void ChangeVertexOffset(float lowerX, float upperX, float lowerY, float upperY)
        {
            vertices = new Vector4[] {  new Vector4(lowerX, lowerY, 0, 1),
                                        new Vector4(upperX, lowerY, 0, 1),
                                        new Vector4(upperX, upperY, 0, 1),
                                        new Vector4(lowerX, upperY, 0, 1)
                                     };
            // Re-uploads the new corners into the existing position buffer, so Load must have run
            // first for vertexBuffer to name a real buffer. Texture coordinates and indices are
            // left unchanged.
            GL.BindBuffer(BufferTarget.ArrayBuffer, vertexBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(vertices.Length * Vector4.SizeInBytes), vertices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// Turns culling off so the quad shows whichever way it faces, draws its six indices, then
        /// enables culling again whatever its state was before the call.
        /// </summary>
        public void Draw(long frameCounter, Shader shader, Windows.Window window)
        {
            GL.Disable(EnableCap.CullFace);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

            GL.BindVertexArray(vertexArray);
            // The element buffer is bound on every draw because Load creates it only after
            // unbinding the vertex array, so the vertex array does not record it.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, elementBuffer);
            GL.DrawElements(BeginMode.Triangles, indices.Length, DrawElementsType.UnsignedInt, IntPtr.Zero);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            
            GL.BindVertexArray(0);

            GL.Enable(EnableCap.CullFace);
        }

        public void Load(Shader shader)
        {
            GL.GenVertexArrays(1, out vertexArray);
            GL.BindVertexArray(vertexArray);
            GL.GenBuffers(1, out vertexBuffer);
            GL.BindBuffer(BufferTarget.ArrayBuffer, vertexBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(vertices.Length * Vector4.SizeInBytes), vertices, BufferUsageHint.StaticDraw);
            // Each of the two shader attribute calls runs after its data buffer is bound and
            // filled, while the vertex array is still bound. The order bind, upload, then
            // SetPointer is kept for both attributes.
            shader.SetPointer4f(ShaderType.VertexShader, "inPosition", false);

            GL.GenBuffers(1, out texCoordBuffer);
            GL.BindBuffer(BufferTarget.ArrayBuffer, texCoordBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(texCoords.Length * Vector2.SizeInBytes), texCoords, BufferUsageHint.StaticDraw);
            shader.SetPointer2f(ShaderType.VertexShader, "inTexCoord", true);

            // The vertex array is unbound before the element buffer is created, which keeps the
            // element buffer out of it.
            GL.BindVertexArray(0);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            GL.GenBuffers(1, out elementBuffer);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, elementBuffer);
            GL.BufferData(BufferTarget.ElementArrayBuffer, new IntPtr(sizeof(uint)*indices.Length), indices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
        }

        /// <summary>
        /// Handles, the vertex array's too, are reset to -1 so a second Unload skips them.
        /// </summary>
        public void Unload()
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            // A handle is deleted only if Load generated it, so calling Unload on a plane that was
            // never loaded makes no delete calls.
            if (elementBuffer != -1)
            {
                GL.DeleteBuffers(1, ref elementBuffer);
                elementBuffer = -1;
            }
            if (vertexBuffer != -1)
            {
                GL.DeleteBuffers(1, ref vertexBuffer);
                vertexBuffer = -1;
            }
            if (texCoordBuffer != -1)
            {
                GL.DeleteBuffers(1, ref texCoordBuffer);
                texCoordBuffer = -1;
            }
            if (vertexArray != -1)
            {
                GL.DeleteVertexArrays(1, ref vertexArray);
                vertexArray = -1;
            }
        }
    }
}
