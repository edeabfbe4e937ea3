/*
 * Generates a flat grid of width × height vertices in the XZ plane. It keeps positions, normals,
 * texture coordinates and triangle indices in arrays and mirrors them into GPU buffers under one
 * vertex array object. A shader must be assigned before Load, which builds the arrays and buffers;
 * Draw, RecalculateNormals and the Update methods then use the handles Load created. Callers can
 * replace positions with UpdateVertices and derive normals from the new shape with
 * RecalculateNormals, or supply normals and texture coordinates directly. All arrays are
 * row-major: the vertex at column j, row i sits at index j + i*width.
 */
using System;
using Nostalgia.Resources;
using Nostalgia.Tools;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;

namespace Nostalgia.Objects.DrawableObjects.SurfaceObjects {
    public class Grid3D {
        /// <summary>
        /// These are vertex counts per column and per row, not world sizes; positions step by one
        /// unit per vertex.
        /// </summary>
        private readonly int height;
        private readonly int width;
        private Shader shader;

        private uint[] indices;
        private Vector2[] texCoords;
        private Vector3[] normals;
        private Vector4[] vertices;

        /// <summary>
        /// Sets how many times the texture range spans the grid on each axis. The constructor
        /// always replaces the 1.0 initializer.
        /// </summary>
        private readonly float cellTextureScale = 1.0f;

        /// <summary>
        /// -1 means the handle was never generated, and Unload skips such handles.
        /// </summary>
        private int elementBuffer = -1;
        private int normalBuffer = -1;
        private int texCoordBuffer = -1;
        private int vertexArray = -1;
        private int vertexBuffer = -1;

        public Grid3D(int width, int height, float cellTextureScale) {
            this.width = width;
            this.height = height;
            this.cellTextureScale = cellTextureScale;
        }
        public uint[] Indices {
            get { return indices; }
        }
        public Vector3[] Normals {
            get { return normals; }
        }
        public Shader Shader {
            get { return shader; }
            set { shader = value; }
        }
        public Vector2[] TexCoords {
            get { return texCoords; }
        }
        public Vector4[] Vertices {
            get { return vertices; }
        }
        /// <summary>
        /// The draw happens only if the override or the assigned shader is non-null. No shader is
        /// bound here, and Load must have run so the vertex array and element buffer exist.
        /// </summary>
        public void Draw(Shader overrideShader) {
            Shader shdr = overrideShader ?? shader;
            if(shdr != null) {
                GL.BindVertexArray(vertexArray);
                // Bound explicitly because Load unbinds the element buffer while the vertex array
                // is still bound, which leaves the vertex array without an element buffer.
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, elementBuffer);
                GL.DrawElements(BeginMode.Triangles, Indices.Length, DrawElementsType.UnsignedInt, IntPtr.Zero);
                GL.BindVertexArray(0);
            } else {
                MessageHandler.ErrorMessage("Error drawing the grid", "No shader has been assigned to the grid.");
            }
        }

        public void Load() {
            // Without a shader, nothing is allocated or generated and only an error is reported.
            if(shader != null) {
                vertices = new Vector4[width*height];
                normals = new Vector3[width*height];
                texCoords = new Vector2[width*height];
                // Six indices per cell make two triangles; a 3×2 grid has 2 cells and 12 indices.
                indices = new uint[6*(width - 1)*(height - 1)];
                for(int i = 0; i < height; i++) {
                    for(int j = 0; j < width; j++) {
                        // Column j maps to x and row i maps to z, so the grid spans x from 0 to
                        // width-1 and z from 0 to height-1 at y=0.
                        vertices[j + i*width] = new Vector4(Convert.ToSingle(j), 0.0f, Convert.ToSingle(i), 1.0f);
                        normals[j + i*width] = new Vector3(0.0f, 1.0f, 0.0f);
                        // Runs from 0 at the first vertex to cellTextureScale at the last. For
                        // example, width 5 with scale 2 gives u=0.5 at j=1 and u=2 at j=4.
                        texCoords[j + i*width] = new Vector2((j*cellTextureScale)/Convert.ToSingle(width - 1), (i*cellTextureScale)/Convert.ToSingle(height - 1));
                        // Only vertices that start a cell, meaning those not on the last row or
                        // column, write that cell's six indices, starting at slot
                        // 6*(i*(width-1)+j).
                        if(i < height - 1 && j < width - 1) {
                            // With width 3, cell (i=0, j=0) yields triangles 0,3,1 and 1,3,4. The
                            // first uses the corner, the next row and the next column; the second
                            // covers the opposite half.
                            indices[i*(width - 1)*6 + 6*j] = Convert.ToUInt32(i*width + j);
                            indices[i*(width - 1)*6 + 6*j + 1] = Convert.ToUInt32((i + 1)*width + j);
                            indices[i*(width - 1)*6 + 6*j + 2] = Convert.ToUInt32(i*width + j + 1);

                            indices[i*(width - 1)*6 + 6*j + 3] = Convert.ToUInt32(i*width + j + 1);
                            indices[i*(width - 1)*6 + 6*j + 4] = Convert.ToUInt32((i + 1)*width + j);
                            indices[i*(width - 1)*6 + 6*j + 5] = Convert.ToUInt32((i + 1)*width + j + 1);
                        }
                    }
                }

                GL.GenVertexArrays(1, out vertexArray);
                GL.BindVertexArray(vertexArray);
                GL.GenBuffers(1, out vertexBuffer);
                GL.BindBuffer(BufferTarget.ArrayBuffer, vertexBuffer);
                GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(vertices.Length*Vector4.SizeInBytes), vertices, BufferUsageHint.DynamicDraw);
                // Each attribute is set up right after its buffer is bound and filled, while the
                // vertex array is bound.
                shader.SetPointer4f(ShaderType.VertexShader, "inPosition", true);

                GL.GenBuffers(1, out normalBuffer);
                GL.BindBuffer(BufferTarget.ArrayBuffer, normalBuffer);
                GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(vertices.Length*Vector3.SizeInBytes), normals, BufferUsageHint.DynamicDraw);
                shader.SetPointer3f(ShaderType.VertexShader, "inNormal", true);

                GL.GenBuffers(1, out texCoordBuffer);
                GL.BindBuffer(BufferTarget.ArrayBuffer, texCoordBuffer);
                GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(vertices.Length*Vector2.SizeInBytes), texCoords, BufferUsageHint.DynamicDraw);
                shader.SetPointer2f(ShaderType.VertexShader, "inTexCoord", true);

                GL.GenBuffers(1, out elementBuffer);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, elementBuffer);
                // 4 is the byte size of each uint index.
                GL.BufferData(BufferTarget.ElementArrayBuffer, new IntPtr(4*indices.Length), indices, BufferUsageHint.StaticDraw);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
                GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
                GL.BindVertexArray(0);
            } else {
                MessageHandler.ErrorMessage("Error drawing the grid", "No shader has been assigned to the grid.");
            }
        }

        /// <summary>
        /// Sets each vertex normal to the normalized cross product of the edges to two neighbours.
        /// It picks neighbours that exist on the last row and column, and orders them so a flat
        /// grid gives +Y. For an interior vertex the edges go to the next row and the next column:
        /// (0,0,1) × (1,0,0) = (0,1,0).
        /// </summary>
        public void RecalculateNormals() {
            Vector4[] coords = new Vector4[3];
            int index = 0;
            for(int i = 0; i < height; ++i) {
                for(int j = 0; j < width; ++j) {
                    coords[0] = vertices[index];
                    // Last-row vertices use the previous row (index-width) instead of the next,
                    // and last-column vertices use the previous column (index-1). The operand
                    // order changes with them so the result stays upward; for the far corner,
                    // (0,0,-1) × (-1,0,0) = (0,1,0).
                    if(i == height - 1) {
                        if(j == width - 1) {
                            coords[1] = vertices[index - width];
                            coords[2] = vertices[index - 1];
                        } else {
                            coords[1] = vertices[index + 1];
                            coords[2] = vertices[index - width];
                        }
                    } else if(j == width - 1) {
                        coords[1] = vertices[index - 1];
                        coords[2] = vertices[index + width];
                    } else {
                        coords[1] = vertices[index + width];
                        coords[2] = vertices[index + 1];
                    }
                    normals[index] = Vector3.Cross(coords[1].Xyz - coords[0].Xyz, coords[2].Xyz - coords[0].Xyz);
                    normals[index].Normalize();
                    index++;
                }
            }
            // Re-uploads every normal into the buffer Load created, so Load must have run first.
            GL.BindBuffer(BufferTarget.ArrayBuffer, normalBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(normals.Length*Vector3.SizeInBytes), normals, BufferUsageHint.DynamicDraw);
        }

        /// <summary>
        /// Deletes only the handles Load generated; there are none if Load never ran or found no
        /// shader.
        /// </summary>
        public void Unload() {
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            if(elementBuffer != -1) {
                GL.DeleteBuffers(1, ref elementBuffer);
            }
            if(vertexBuffer != -1) {
                GL.DeleteBuffers(1, ref vertexBuffer);
            }
            if(normalBuffer != -1) {
                GL.DeleteBuffers(1, ref normalBuffer);
            }
            if(texCoordBuffer != -1) {
                GL.DeleteBuffers(1, ref texCoordBuffer);
            }
            if(vertexArray != -1) {
                GL.DeleteVertexArrays(1, ref vertexArray);
            }
        }

        public void UpdateNormals(Vector3[] normals) {
            // Stores the caller's array reference instead of a copy. The upload size comes from
            // vertices.Length, so the array needs at least that many entries.
            this.normals = normals;
            GL.BindBuffer(BufferTarget.ArrayBuffer, normalBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(vertices.Length*Vector3.SizeInBytes), this.normals, BufferUsageHint.DynamicDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        public void UpdateTexCoords(Vector2[] texCoords) {
            this.texCoords = texCoords;
            GL.BindBuffer(BufferTarget.ArrayBuffer, texCoordBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(vertices.Length*Vector2.SizeInBytes), this.texCoords, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// The upload size follows the new array, but the indices and other buffers still describe
        /// the grid Load built. RecalculateNormals and Draw therefore match only if the new array
        /// keeps width*height entries in the same order.
        /// </summary>
        public void UpdateVertices(Vector4[] vertices) {
            this.vertices = vertices;
            GL.BindBuffer(BufferTarget.ArrayBuffer, vertexBuffer);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(this.vertices.Length*Vector4.SizeInBytes), this.vertices, BufferUsageHint.DynamicDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }
    }
}
