using System;
using Nostalgia.Tools;
using OpenTK.Graphics.OpenGL;

namespace Nostalgia.Resources
{
    /// <summary>
    /// A cube map built from six loaded 2D textures of one size, given in the OpenGL face order
    /// +X, -X, +Y, -Y, +Z, -Z. Made by TextureManager.GetTextureCube.
    /// </summary>
    public class TextureCube : Texture
    {
        private readonly Texture2D[] faces;

        public TextureCube(Texture2D[] faces, string name)
            : base(name)
        {
            this.faces = faces;
        }

        public override TextureTarget Target
        {
            get { return TextureTarget.TextureCubeMap; }
        }

        /// <summary>
        /// Creates the cube and copies each face's pixels into it on the GPU; it has mipmaps when
        /// the first face has them.
        /// </summary>
        public override bool Load()
        {
            try
            {
                GL.GenTextures(1, out this.textureIndex);
                GL.BindTexture(TextureTarget.TextureCubeMap, this.textureIndex);

                for (int i = 0; i < 6; i++)
                {
                    Texture2D face = this.faces[i];
                    GL.TexImage2D(TextureTarget.TextureCubeMapPositiveX + i, 0, face.PixelInternalFormat, face.Width, face.Height, 0, face.PixelFormat, face.PixelType, IntPtr.Zero);
                }

                // The copy needs a complete cube: all six faces and a filter without mipmaps.
                this.SetParameters(false, false);
                for (int i = 0; i < 6; i++)
                {
                    GL.CopyImageSubData(this.faces[i].TextureIndex, ImageTarget.Texture2D, 0, 0, 0, 0,
                        this.textureIndex, ImageTarget.TextureCubeMap, 0, 0, 0, i, this.faces[i].Width, this.faces[i].Height, 1);
                }

                if (this.faces[0].Mipmap)
                {
                    this.SetParameters(true, false);
                    GL.GenerateMipmap(GenerateMipmapTarget.TextureCubeMap);
                }

                GL.BindTexture(TextureTarget.TextureCubeMap, 0);
            }
            catch (Exception ex)
            {
                MessageHandler.ErrorMessageFromException("Error loading the cube map '" + this.Name + "'", ex);
                this.Unload();

                return false;
            }

            return true;
        }
    }
}
