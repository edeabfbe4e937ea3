using System;
using System.Drawing;
using System.Drawing.Imaging;
using Nostalgia.Enumerations;
using Nostalgia.Tools;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using PixelFormat = OpenTK.Graphics.OpenGL.PixelFormat;

namespace Nostalgia.Resources
{
    /// <summary>
    /// A 2D texture, loaded from an image file or created empty (render targets, text), and
    /// multisampled when Multisampling is above 0. Made by TextureManager.GetTexture2D.
    /// </summary>
    public class Texture2D : Texture
    {
        #region Private variables

        private readonly string fileName;
        private readonly bool framebufferTexture;
        private readonly bool linearFilter;
        private readonly bool mipmap;
        private readonly int multisampling;
        private readonly PixelFormat pixelFormat;
        private readonly PixelInternalFormat pixelInternalFormat;
        private readonly PixelType pixelType;
        private readonly bool repeat;
        private readonly bool shadowMap;
        private int height;
        private int width;
        /// <summary>
        /// Premultiplied ARGB image that Graphics draws on and UpdateFromBitmap uploads; made on
        /// first use.
        /// </summary>
        private Bitmap bitmap;
        private Graphics graphics;

        #endregion

        #region Constructor

        /// <summary>
        /// Describes the texture; Load creates it.
        /// </summary>
        /// <param name="fileName">Image file to load, or null for an empty texture of width × height.</param>
        /// <param name="name">Name of the texture.</param>
        /// <param name="width">Width of an empty texture; 0 takes the image's width.</param>
        /// <param name="height">Height of an empty texture; 0 takes the image's height.</param>
        /// <param name="setParameters">Set linear filtering and wrapping (never on a multisampled texture).</param>
        /// <param name="generateMipmaps">Build mipmaps after loading.</param>
        /// <param name="repeat">Repeat instead of clamping at the edges.</param>
        /// <param name="shadowMap">Compare depth against the reference value when sampled.</param>
        /// <param name="framebufferTexture">The texture is a render target of a framebuffer.</param>
        /// <param name="multisampling">Number of samples, 0 for a plain texture.</param>
        public Texture2D(string fileName, string name, int width, int height, bool setParameters, bool generateMipmaps, bool repeat,
            PixelInternalFormat internalformat, PixelFormat format, PixelType type, bool shadowMap, bool framebufferTexture, int multisampling)
            : base(name)
        {
            this.fileName = fileName;
            this.width = width;
            this.height = height;
            this.linearFilter = setParameters;
            this.mipmap = generateMipmaps;
            this.repeat = repeat;
            this.pixelInternalFormat = internalformat;
            this.pixelFormat = format;
            this.pixelType = type;
            this.shadowMap = shadowMap;
            this.framebufferTexture = framebufferTexture;
            this.multisampling = multisampling;
        }

        #endregion

        #region Properties

        public bool FramebufferTexture { get { return this.framebufferTexture; } }

        /// <summary>
        /// A GDI+ surface over the texture's image; call UpdateFromBitmap to send what was drawn.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                if (this.graphics == null)
                {
                    this.bitmap = new Bitmap(this.width, this.height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    this.graphics = Graphics.FromImage(this.bitmap);
                }

                return this.graphics;
            }
        }

        public int Height { get { return this.height; } }

        public bool LinearFilter { get { return this.linearFilter; } }

        public bool Mipmap { get { return this.mipmap; } }

        public int Multisampling { get { return this.multisampling; } }

        public PixelFormat PixelFormat { get { return this.pixelFormat; } }

        public PixelInternalFormat PixelInternalFormat { get { return this.pixelInternalFormat; } }

        public PixelType PixelType { get { return this.pixelType; } }

        public bool Repeat { get { return this.repeat; } }

        public bool ShadowMap { get { return this.shadowMap; } }

        public override TextureTarget Target
        {
            get { return this.multisampling > 0 ? TextureTarget.Texture2DMultisample : TextureTarget.Texture2D; }
        }

        /// <summary>
        /// Width and height in pixels.
        /// </summary>
        public Vector2 TextureSize { get { return new Vector2(this.width, this.height); } }

        public Texture2DType TextureType
        {
            get { return this.multisampling > 0 ? Texture2DType.Multisample : Texture2DType.Normal; }
        }

        public int Width { get { return this.width; } }

        #endregion

        #region Functions

        public void GenerateMipmaps()
        {
            if (this.multisampling == 0)
            {
                GL.BindTexture(TextureTarget.Texture2D, this.textureIndex);
                GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
                GL.BindTexture(TextureTarget.Texture2D, 0);
            }
        }

        /// <summary>
        /// Creates the texture; an image that cannot be read goes to the error handler.
        /// </summary>
        public override bool Load()
        {
            try
            {
                GL.GenTextures(1, out this.textureIndex);

                if (this.fileName == null)
                {
                    this.Allocate(IntPtr.Zero);
                }
                else
                {
                    using (Bitmap image = new Bitmap(LocalPath(this.fileName)))
                    {
                        if (this.width == 0) this.width = image.Width;
                        if (this.height == 0) this.height = image.Height;

                        // Rows go up top row first, so v = 0 is the top of the image.
                        BitmapData data = image.LockBits(new Rectangle(0, 0, this.width, this.height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        this.Allocate(data.Scan0);
                        image.UnlockBits(data);
                    }
                }

                if (this.mipmap)
                {
                    this.GenerateMipmaps();
                }
            }
            catch (Exception ex)
            {
                MessageHandler.ErrorMessageFromException("Error loading the texture '" + this.Name + "'", ex);
                this.Unload();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the texture a new size; its contents are lost.
        /// </summary>
        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            this.DisposeBitmap();
            this.Allocate(IntPtr.Zero);

            if (this.mipmap)
            {
                this.GenerateMipmaps();
            }
        }

        public override void Unload()
        {
            this.DisposeBitmap();
            base.Unload();
        }

        /// <summary>
        /// Sends the image drawn through Graphics to the texture.
        /// </summary>
        public void UpdateFromBitmap()
        {
            BitmapData data = this.bitmap.LockBits(new Rectangle(0, 0, this.width, this.height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            GL.BindTexture(TextureTarget.Texture2D, this.textureIndex);
            GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, this.width, this.height, PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            this.bitmap.UnlockBits(data);
        }

        /// <summary>
        /// Specifies the storage of the texture at its size, filled from pixels (BGRA bytes) or
        /// left undefined for IntPtr.Zero, and sets its parameters.
        /// </summary>
        private void Allocate(IntPtr pixels)
        {
            GL.BindTexture(this.Target, this.textureIndex);

            if (this.multisampling > 0)
            {
                GL.TexImage2DMultisample(TextureTargetMultisample.Texture2DMultisample, this.multisampling, this.pixelInternalFormat, this.width, this.height, true);
            }
            else
            {
                GL.TexImage2D(TextureTarget.Texture2D, 0, this.pixelInternalFormat, this.width, this.height, 0, this.pixelFormat, this.pixelType, pixels);

                if (this.linearFilter)
                {
                    this.SetParameters(this.mipmap, this.repeat);
                }

                if (this.shadowMap)
                {
                    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureCompareMode, (int)TextureCompareMode.CompareRefToTexture);
                    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureCompareFunc, (int)All.Lequal);
                }
            }

            GL.BindTexture(this.Target, 0);
        }

        private void DisposeBitmap()
        {
            if (this.graphics != null)
            {
                this.graphics.Dispose();
                this.bitmap.Dispose();
                this.graphics = null;
                this.bitmap = null;
            }
        }

        #endregion
    }
}
