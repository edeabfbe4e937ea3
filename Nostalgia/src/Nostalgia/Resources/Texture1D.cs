/*
 * Turns the top row of an image file into a 1D OpenGL texture. The constructor only stores the
 * file, format and mipmap choice; Load reads the image through System.Drawing, uploads one row as
 * level 0, sets clamped linear filtering and optionally builds mipmaps. A failed Load reports the
 * error, deletes any texture object it made and returns false.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Nostalgia.Tools;
using OpenTK.Graphics.OpenGL;
using PixelFormat = OpenTK.Graphics.OpenGL.PixelFormat;

namespace Nostalgia.Resources
{
    /// <summary>
    /// A 1D lookup texture made from the top row of an image file, linearly filtered and clamped.
    /// Made by TextureManager.GetTexture1D.
    /// </summary>
    public class Texture1D : Texture
    {
        private readonly string fileName;
        private readonly bool generateMipmaps;
        private readonly PixelFormat pixelFormat;
        private readonly PixelInternalFormat pixelInternalFormat;
        private readonly PixelType pixelType;

        public Texture1D(string fileName, string name, bool generateMipmaps, PixelInternalFormat internalformat, PixelFormat format, PixelType type)
            : base(name)
        {
            this.fileName = fileName;
            this.generateMipmaps = generateMipmaps;
            this.pixelInternalFormat = internalformat;
            this.pixelFormat = format;
            this.pixelType = type;
        }

        public override TextureTarget Target
        {
            get { return TextureTarget.Texture1D; }
        }

        /// <summary>
        /// Creates the texture; an image that cannot be read goes to the error handler.
        /// </summary>
        public override bool Load()
        {
            try
            {
                using (Bitmap image = new Bitmap(LocalPath(this.fileName)))
                {
                    GL.GenTextures(1, out this.textureIndex);
                    GL.BindTexture(TextureTarget.Texture1D, this.textureIndex);

                    // Only a rectangle one pixel high is locked, so the texture is as wide as the
                    // image and every lower row is ignored; the locked bytes are 32-bit ARGB,
                    // stored B, G, R, A in memory.
                    BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, 1), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    GL.TexImage1D(TextureTarget.Texture1D, 0, this.pixelInternalFormat, image.Width, 0, this.pixelFormat, this.pixelType, data.Scan0);
                    image.UnlockBits(data);

                    // Edges clamp rather than repeat; the mipmap minification filter is set here,
                    // before the mipmaps are built below.
                    this.SetParameters(this.generateMipmaps, false);
                    if (this.generateMipmaps)
                    {
                        GL.GenerateMipmap(GenerateMipmapTarget.Texture1D);
                    }

                    GL.BindTexture(TextureTarget.Texture1D, 0);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.ErrorMessageFromException("Error loading the texture '" + this.Name + "'", ex);
                // If the image could not be opened, GenTextures never ran and the index is still
                // -1, so nothing is deleted; otherwise the half-made texture is freed and the
                // index goes back to -1.
                this.Unload();

                return false;
            }

            return true;
        }
    }
}
