using System;
using Nostalgia.Resources;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Nostalgia.Objects.DrawableObjects.SurfaceObjects
{
    /// <summary>
    /// Terrain mesh with one vertex per heightmap pixel, centred on the origin in the XZ plane.
    /// Scale gives the size along X and Z and the height of a white pixel; the height is taken
    /// from the red channel and the normal from the normal map (red along X, green along Z, blue
    /// up), read back from the textures' GL data.
    /// </summary>
    public class Terrain : SurfaceObject
    {
        #region Constructors

        /// <summary>
        /// Needs a current GL context, since the textures are read back from GL; the heightmap
        /// must be at least 2 by 2 pixels.
        /// </summary>
        public Terrain(ObjectCollection.ObjectCollection objectCollection, Texture2D heightmap, Texture2D normalmap, Vector3 scale)
            : base(objectCollection)
        {
            int width = heightmap.Width;
            int height = heightmap.Height;
            byte[] heights = ReadPixels(heightmap);
            byte[] normalPixels = ReadPixels(normalmap);

            Vector4[] vertices = new Vector4[width * height];
            Vector3[] normals = new Vector3[width * height];
            Vector2[] texCoords = new Vector2[width * height];
            uint[] indices = new uint[6 * (width - 1) * (height - 1)];

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    float u = Convert.ToSingle(j) / Convert.ToSingle(width - 1);
                    float v = Convert.ToSingle(i) / Convert.ToSingle(height - 1);

                    // Pixels are BGRA, so red is the third byte.
                    vertices[j + i * width] = new Vector4((u - 0.5f) * scale.X, heights[4 * (j + i * width) + 2] / 255.0f * scale.Y, (v - 0.5f) * scale.Z, 1.0f);
                    texCoords[j + i * width] = new Vector2(u, v);

                    // The normal map may have another size; its nearest pixel is used.
                    int normalIndex = 4 * (Convert.ToInt32(u * (normalmap.Width - 1)) + Convert.ToInt32(v * (normalmap.Height - 1)) * normalmap.Width);
                    Vector3 normal = new Vector3(normalPixels[normalIndex + 2] / 127.5f - 1.0f, normalPixels[normalIndex] / 127.5f - 1.0f, normalPixels[normalIndex + 1] / 127.5f - 1.0f);
                    normal.Normalize();
                    normals[j + i * width] = normal;

                    // Two triangles per cell, wound as in Grid3D, counter-clockwise seen from
                    // above.
                    if (i < height - 1 && j < width - 1)
                    {
                        int cell = 6 * (j + i * (width - 1));
                        indices[cell] = Convert.ToUInt32(i * width + j);
                        indices[cell + 1] = Convert.ToUInt32((i + 1) * width + j);
                        indices[cell + 2] = Convert.ToUInt32(i * width + j + 1);
                        indices[cell + 3] = Convert.ToUInt32(i * width + j + 1);
                        indices[cell + 4] = Convert.ToUInt32((i + 1) * width + j);
                        indices[cell + 5] = Convert.ToUInt32((i + 1) * width + j + 1);
                    }
                }
            }

            Mesh mesh = new Mesh(objectCollection);
            mesh.Vertices = vertices;
            mesh.Normals = normals;
            mesh.TexCoords = texCoords;
            mesh.Indices = indices;
            this.Mesh = mesh;
        }

        #endregion

        #region Functions

        public override void Load()
        {
            Cube.LoadMesh(this.Mesh);
        }

        public override void Unload()
        {
            this.Mesh.Unload();
        }

        public override void Update(FrameEventArgs e)
        {
        }

        /// <summary>
        /// Reads level 0 of a texture as BGRA bytes, rows in the order they were uploaded.
        /// </summary>
        private static byte[] ReadPixels(Texture2D texture)
        {
            byte[] pixels = new byte[4 * texture.Width * texture.Height];
            GL.BindTexture(TextureTarget.Texture2D, texture.TextureIndex);
            GL.GetTexImage(TextureTarget.Texture2D, 0, PixelFormat.Bgra, PixelType.UnsignedByte, pixels);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            return pixels;
        }

        #endregion
    }
}
