using Nostalgia.Enumerations;
using Nostalgia.Tools;
using Nostalgia.Windows;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nostalgia.Resources
{
    /// <summary>
    /// Off-screen render target owning an OpenGL framebuffer object and, unless built with
    /// CustomAttachments, its own color and depth textures. Index -1 means not loaded; Load creates
    /// the object and Unload deletes it and resets the index to -1.
    /// </summary>
    public class Framebuffer : IResource
    {
        #region Private and internal variables

        /// <summary>
        /// Should the framebuffer have mip-maps?
        /// </summary>
        private readonly bool mipmaps;
        /// <summary>
        /// Multisampling value.
        /// </summary>
        private readonly int multisampling;
        /// <summary>
        /// The window the framebuffer belongs to.
        /// </summary>
        private readonly Window window;
        /// <summary>
        /// Height of the framebuffer.
        /// </summary>
        private int height;
        /// <summary>
        /// Width of the framebuffer.
        /// </summary>
        private int width;
        /// <summary>
        /// Color texture of the framebuffer.
        /// </summary>
        private Texture2D colorTexture;
        /// <summary>
        /// Depth identified texture of the framebuffer.
        /// </summary>
        private Texture2D depthTexture;
        /// <summary>
        /// Do we create textures automatically?
        /// </summary>
        private readonly bool createTextures = true;
        /// <summary>
        /// The flag for clearing the depth buffer fast.
        /// </summary>
        private bool evenFlag = true;
        /// <summary>
        /// Attachments dictionary.
        /// </summary>
        private Dictionary<FramebufferAttachment, Texture2D> attachments = new Dictionary<FramebufferAttachment, Texture2D>();
        /// <summary>
        /// Framebuffer type.
        /// </summary>
        private FramebufferType type = FramebufferType.ColorAndDepth;
        /// <summary>
        /// Framebuffer index.
        /// </summary>
        private int framebufferIndex = -1;
        /// <summary>
        /// Color pixel format.
        /// </summary>
        private PixelFormat colorPixelFormat = PixelFormat.Bgra;
        /// <summary>
        /// Depth pixel format.
        /// </summary>
        private PixelFormat depthPixelFormat = PixelFormat.DepthComponent;
        /// <summary>
        /// Depth and stencil pixel format.
        /// </summary>
        private PixelFormat depthStencilPixelFormat = PixelFormat.DepthStencil;
        /// <summary>
        /// Color pixel internal format.
        /// </summary>
        private PixelInternalFormat colorPixelInternalFormat = PixelInternalFormat.Rgba16;
        /// <summary>
        /// Depth pixel internal format.
        /// </summary>
        private PixelInternalFormat depthPixelInternalFormat = PixelInternalFormat.DepthComponent32f;
        /// <summary>
        /// Depth and stencil pixel internal format.
        /// </summary>
        private PixelInternalFormat depthStencilPixelInternalFormat = PixelInternalFormat.Depth24Stencil8;
        /// <summary>
        /// Color pixel type.
        /// </summary>
        private PixelType colorPixelType = PixelType.UnsignedByte;
        /// <summary>
        /// Depth pixel type.
        /// </summary>
        private PixelType depthPixelType = PixelType.Float;
        /// <summary>
        /// Depth and stencil pixel type.
        /// </summary>
        private PixelType depthStencilPixelType = PixelType.UnsignedInt248;
        /// <summary>
        /// Name of the framebuffer.
        /// </summary>
        private string name = string.Empty;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Create a framebuffer.
        /// </summary>
        /// <param name="name">Name of the framebuffer.</param>
        /// <param name="window">Window the framebuffer belongs to.</param>
        /// <param name="multisampling">The multisample to use.</param>
        /// <param name="mipmaps">Should the framebuffer have mipmaps?</param>
        /// <param name="type">Type of the framebuffer.</param>
        /// <param name="width">Width of the framebuffer, should be the same as the window.</param>
        /// <param name="height">Height of the framebuffer, should be the same as the window.</param>
        public Framebuffer(string name, Window window, int multisampling, bool mipmaps, FramebufferType type = FramebufferType.ColorAndDepth, int width = 0, int height = 0)
        {
            this.name = name;
            this.window = window;
            this.multisampling = multisampling;
            this.mipmaps = mipmaps;
            this.type = type;
            this.width = width;
            this.height = height;

            // CustomAttachments turns off automatic texture creation in Load, so textures must be
            // supplied through AttachTexture or the texture setters after Load.
            if (this.type == FramebufferType.CustomAttachments)
            {
                this.createTextures = false;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Pixel format of the color attachment point.
        /// </summary>
        public PixelFormat ColorPixelFormat
        {
            get
            {
                return this.colorPixelFormat;
            }
            set
            {
                this.colorPixelFormat = value;
            }
        }

        /// <summary>
        /// Pixel internal format of the color attachment point.
        /// </summary>
        public PixelInternalFormat ColorPixelInternalFormat
        {
            get
            {
                return this.colorPixelInternalFormat;
            }
            set
            {
                this.colorPixelInternalFormat = value;
            }
        }

        /// <summary>
        /// Pixel type of the color attachment point.
        /// </summary>
        public PixelType ColorPixelType
        {
            get
            {
                return this.colorPixelType;
            }
            set
            {
                this.colorPixelType = value;
            }
        }

        /// <summary>
        /// Color texture of the framebuffer.
        /// </summary>
        public Texture2D ColorTexture
        {
            get
            {
                return this.colorTexture;
            }
            set
            {
                // The setter stores the texture, adds the Color flag and attaches the texture. The
                // framebuffer must already be bound, because the attach goes to whatever is bound.
                this.colorTexture = value;
                this.type |= FramebufferType.Color;  
                
                GL.FramebufferTexture(
                    FramebufferTarget.Framebuffer, 
                    FramebufferAttachment.ColorAttachment0, 
                    value.TextureIndex, 
                    0);
            }
        }

        /// <summary>
        /// Pixel format of the depth attachment point.
        /// </summary>
        public PixelFormat DepthPixelFormat
        {
            get
            {
                return this.depthPixelFormat;
            }
            set
            {
                this.depthPixelFormat = value;
            }
        }

        /// <summary>
        /// Pixel internal format of the depth attachment point.
        /// </summary>
        public PixelInternalFormat DepthPixelInternalFormat
        {
            get
            {
                return this.depthPixelInternalFormat;
            }
            set
            {
                this.depthPixelInternalFormat = value;
            }
        }

        /// <summary>
        /// Pixel type of the depth attachment point.
        /// </summary>
        public PixelType DepthPixelType
        {
            get
            {
                return this.depthPixelType;
            }
            set
            {
                this.depthPixelType = value;
            }
        }

        /// <summary>
        /// Depth texture of the framebuffer.
        /// </summary>
        public Texture2D DepthTexture
        {
            get
            {
                return this.depthTexture;
            }
            set
            {
                // As with ColorTexture, the texture is stored, and the type flag and the bound
                // framebuffer's depth attachment change.
                this.depthTexture = value;
                this.type |= FramebufferType.Depth;              

                GL.FramebufferTexture(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, value.TextureIndex, 0);
            }
        }

        /// <summary>
        /// Framebuffer index.
        /// </summary>
        public int FramebufferIndex
        {
            get
            {
                return this.framebufferIndex;
            }
        }

        /// <summary>
        /// Height of the framebuffer.
        /// </summary>
        public int Height
        {
            get
            {
                return this.height;
            }
        }

        /// <summary>
        /// Does the framebuffer contain mipmaps?
        /// </summary>
        public bool Mipmaps
        {
            get
            {
                return mipmaps;
            }
        }
        /// <summary>
        /// Multisampling value of the framebuffer.
        /// </summary>
        public int Multisampling
        {
            get
            {
                return this.multisampling;
            }
        }

        /// <summary>
        /// Name of the framebuffer.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Width of the framebuffer.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Statically clear the framebuffer attachment points with given flags.
        /// </summary>
        /// <param name="framebufferBehavior">Flags that define the framebuffer valid opengl unbinding flags.</param>
        public static void StaticClear(FramebufferBehavior framebufferBehavior)
        {
            // The mask starts empty so that each behavior flag contributes only its own buffer
            // bit, and GL.Clear runs only when at least one bit is set.
            ClearBufferMask mask = (ClearBufferMask)0;

            if ((framebufferBehavior & FramebufferBehavior.ClearColor) == FramebufferBehavior.ClearColor)
            {
                mask |= ClearBufferMask.ColorBufferBit;
            }
            if ((framebufferBehavior & FramebufferBehavior.ClearDepth) == FramebufferBehavior.ClearDepth)
            {
                mask |= ClearBufferMask.DepthBufferBit;
            }
            if ((framebufferBehavior & FramebufferBehavior.ClearStencil) == FramebufferBehavior.ClearStencil)
            {
                mask |= ClearBufferMask.StencilBufferBit;
            }

            if (mask != 0)
            {
                GL.Clear(mask);
            }

            // This cannot be used with static clear (the switch) - please use instance method if necessary
            if ((framebufferBehavior & FramebufferBehavior.ClearDepthFast) == FramebufferBehavior.ClearDepthFast)
            {
                // ClearDepthFast alternates state between calls through the instance's evenFlag,
                // which a static method does not have, so this path only reports an error. The
                // other buffers requested in the same call have already been cleared.
                MessageHandler.ErrorMessage("Error clearing a framebuffer", "The ClearDepthFast flag cannot be used for static clear.");
            }
        }

        /// <summary>
        /// Statically unbind a used frambuffer.
        /// </summary>
        public static void StaticUnbind()
        {
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
        }

        /// <summary>
        /// Attach a texture to the framebuffer.
        /// </summary>
        /// <param name="texture">Texture to attach.</param>
        /// <param name="attachment">Framebuffer attachment point.</param>
        /// <param name="bind">Should the framebuffer be bound in this function?</param>
        public void AttachTexture(Texture2D texture, FramebufferAttachment attachment, bool bind = false)
        {
            // With bind set, the framebuffer is bound before the attach and the default
            // framebuffer (0) is bound afterwards. Without it, the caller must have this
            // framebuffer bound, or the texture lands on whichever framebuffer is current.
            if (bind)
            {
                this.Bind();
            }

            // Remove if something is already at the location
            if (attachments.ContainsKey(attachment))
            {
                attachments.Remove(attachment);
            }

            attachments.Add(attachment, texture);

            if (attachment == FramebufferAttachment.DepthAttachment)
            {
                this.type |= FramebufferType.Depth;
                // Only the first depth-type texture becomes depthTexture. Later attachments change
                // the GL attachment but leave depthTexture, and so the viewport size in Bind,
                // pointing at the first one.
                if (this.depthTexture == null)
                {
                    this.depthTexture = texture;
                }

                GL.FramebufferTexture(FramebufferTarget.Framebuffer, attachment, texture.TextureIndex, 0);
            }
            else if (attachment == FramebufferAttachment.DepthStencilAttachment)
            {
                this.type |= FramebufferType.DepthAndStencil;
                if (this.depthTexture == null)
                {
                    this.depthTexture = texture;
                }

                GL.FramebufferTexture(FramebufferTarget.Framebuffer, attachment, texture.TextureIndex, 0);
            }
            else if (attachment == FramebufferAttachment.StencilAttachment)
            {
                // A stencil-only attachment throws after the texture has already been added to the
                // dictionary.
                throw new NotImplementedException();
            }
            else
            {
                this.type |= FramebufferType.Color;            
                
                // Every attachment that is not depth or stencil counts as color, and only the
                // first one becomes colorTexture for viewport sizing.
                if (this.colorTexture == null)
                {
                    this.colorTexture = texture;
                }

                GL.FramebufferTexture(FramebufferTarget.Framebuffer, attachment, texture.TextureIndex, 0);
            }

            if (bind)
            {
                this.Unbind();
            }
        }

        /// <summary>
        /// Bind the framebuffer.
        /// </summary>
        public void Bind()
        {
            Bind(FramebufferBehavior.NoChange);
        }

        /// <summary>
        /// Bind the framebuffer.
        /// </summary>
        /// <param name="framebufferBehavior">Framebuffer flags to define its valid opengl unbinding flags.</param>
        public void Bind(FramebufferBehavior framebufferBehavior)
        {
            // Clearing happens after the bind so that it acts on this framebuffer's attachments
            // and not on the previously bound one.
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, this.framebufferIndex);

            this.Clear(framebufferBehavior);

            // The viewport follows the attached texture size rather than the window, so drawing
            // covers the whole target. Color takes precedence over depth.
            if ((this.type & FramebufferType.Color) == FramebufferType.Color)
            {
                this.ChangeViewport(0, 0, this.colorTexture.Width, this.colorTexture.Height);
            }
            else if ((this.type & FramebufferType.Depth) == FramebufferType.Depth)
            {
                this.ChangeViewport(0, 0, this.depthTexture.Width, this.depthTexture.Height);
            }
            else
            {
                if (this.attachments.Count > 0)
                {
                    // The dictionary is keyed by FramebufferAttachment, so the first entry is taken
                    // from its values rather than looked up by an index.
                    this.ChangeViewport(0, 0, this.attachments.Values.First().Width, this.attachments.Values.First().Height);
                }
            }
        }

        /// <summary>
        /// Change viewport with the window.
        /// </summary>
        /// <param name="x">The lower x coordinate.</param>
        /// <param name="y">The lower y coordinate.</param>
        /// <param name="width">The upper x coordinate.</param>
        /// <param name="height">The upper y coordinate.</param>
        public void ChangeViewport(int x, int y, int width, int height)
        {
            GL.Viewport(x, y, width, height);
        }

        /// <summary>
        /// Clear the framebuffer attachment points with given flags.
        /// </summary>
        /// <param name="framebufferBehavior">Flags that define the framebuffer valid opengl unbinding flags.</param>
        public void Clear(FramebufferBehavior framebufferBehavior)
        {
            ClearBufferMask mask = (ClearBufferMask)0;

            if ((framebufferBehavior & FramebufferBehavior.ClearColor) == FramebufferBehavior.ClearColor)
            {
                mask |= ClearBufferMask.ColorBufferBit;
            }
            if ((framebufferBehavior & FramebufferBehavior.ClearDepth) == FramebufferBehavior.ClearDepth)
            {
                mask |= ClearBufferMask.DepthBufferBit;
            }
            if ((framebufferBehavior & FramebufferBehavior.ClearStencil) == FramebufferBehavior.ClearStencil)
            {
                mask |= ClearBufferMask.StencilBufferBit;
            }

            if (mask != (ClearBufferMask)0)
            {
                // With nothing attached yet, the clear is skipped.
                if (this.colorTexture != null ||
                    this.depthTexture != null ||
                    this.attachments.Count > 0)
                {
                    GL.Clear(mask);
                }
            }

            // Fast depth clear: alternate frames use opposite halves of the depth range with the
            // depth test reversed. Even frames map depth to 0..0.5 with Less. Odd frames map it to
            // 1..0.5 with Greater, so new fragments always pass against the last frame's values
            // without a depth clear. This requires the flag on every frame, otherwise the parity
            // goes out of step.
            if ((framebufferBehavior & FramebufferBehavior.ClearDepthFast) == FramebufferBehavior.ClearDepthFast)
            {
                if (evenFlag)
                {
                    GL.DepthFunc(DepthFunction.Less);
                    GL.DepthRange(0, 0.5f);
                }
                else
                {
                    GL.DepthFunc(DepthFunction.Greater);
                    GL.DepthRange(1, 0.5f);
                }

                evenFlag = !evenFlag;
            }
        }

        /// <summary>
        /// Retrieve a texture attached to the framebuffer.
        /// </summary>
        /// <param name="attachment">Which attachment to retrieve.</param>
        /// <returns>The attached texture.</returns>
        public Texture2D GetAttachedTexture(FramebufferAttachment attachment)
        {
            Texture2D texture = null;

            // A missing attachment reports an error and returns null instead of throwing.
            if (!this.attachments.ContainsKey(attachment))
            {
                MessageHandler.ErrorMessage("Error retrieving attached texture", "No texture is attached to " + attachment.ToString() + ".");
            }
            else
            {
                this.attachments.TryGetValue(attachment, out texture);
            }

            return texture;
        }

        /// <summary>
        /// Load the framebuffer.
        /// </summary>
        /// <returns>Was the load successful?</returns>
        public bool Load()
        {
            try
            {
                // A width or height of 0 means the window size is used, read at load time.
                if (this.width == 0)
                {
                    this.width = this.window.Width;
                }

                if (this.height == 0)
                {
                    this.height = this.window.Height;
                }

                // Textures are attached to whatever framebuffer is bound, so this framebuffer must
                // be bound before any texture is created and attached below.
                GL.GenFramebuffers(1, out this.framebufferIndex);
                GL.BindFramebuffer(FramebufferTarget.Framebuffer, this.framebufferIndex);

                // Framebuffer must be created - instead use specific formats to prevent damaged framebuffers
                if (createTextures)
                {
                    // Create color texture
                    if ((this.type & FramebufferType.Color) == FramebufferType.Color)
                    {  
                        // With multisampling, the calls pass false where the depth and stencil
                        // branches pass multisampling == 0 and disable mipmaps. Mipmaps are only
                        // requested when multisampling is 0 and mipmaps was asked for.
                        this.colorTexture = this.window.TextureManager.GetTexture2D(
                            null,
                            "Framebuffer '" + this.name + "' color texture",
                            this.Width,
                            this.Height,
                            this.multisampling == 0,
                            this.multisampling == 0 && this.mipmaps,
                            false,
                            this.colorPixelInternalFormat,
                            this.colorPixelFormat,
                            this.colorPixelType,
                            false,
                            true,
                            this.multisampling);

                        GL.FramebufferTexture(
                            FramebufferTarget.Framebuffer,
                            FramebufferAttachment.ColorAttachment0,
                            this.colorTexture.TextureIndex,
                            0);
                    }

                    // Create (depth-value) shadow map
                    if ((this.type & FramebufferType.ShadowMap) == FramebufferType.ShadowMap)
                    {
                        this.depthTexture = this.window.TextureManager.GetTexture2D(
                            null,
                            "Framebuffer '" + this.name + "' shadow map",
                            this.Width,
                            this.Height,
                            this.multisampling == 0,
                            this.multisampling == 0 && this.mipmaps,
                            false,
                            this.depthPixelInternalFormat,
                            this.depthPixelFormat,
                            this.depthPixelType,
                            true,
                            true,
                            this.multisampling);

                        GL.FramebufferTexture(
                            FramebufferTarget.Framebuffer,
                            FramebufferAttachment.DepthAttachment,
                            this.depthTexture.TextureIndex,
                            0);
                        // The fresh depth buffer is cleared to the far value 1 so that the first
                        // depth tests pass.
                        GL.ClearDepth(1);

                        GL.Clear(ClearBufferMask.DepthBufferBit);
                    }
                    else if ((this.type & FramebufferType.DepthAndStencil) == FramebufferType.DepthAndStencil)
                    {
                        // Create depth+stencil texture
                        this.depthTexture = this.window.TextureManager.GetTexture2D(
                            null,
                            "Framebuffer '" + this.name + "' depth+stencil texture",
                            this.Width,
                            this.Height,
                            this.multisampling == 0,
                            this.multisampling == 0 && this.mipmaps,
                            false,
                            this.depthStencilPixelInternalFormat,
                            this.depthStencilPixelFormat,
                            this.depthStencilPixelType,
                            false,
                            true,
                            this.multisampling);

                        GL.FramebufferTexture(
                            FramebufferTarget.Framebuffer,
                            FramebufferAttachment.DepthStencilAttachment,
                            this.depthTexture.TextureIndex,
                            0);
                        GL.ClearDepth(1);
                        GL.ClearStencil(0);

                        GL.Clear(ClearBufferMask.DepthBufferBit | ClearBufferMask.StencilBufferBit);
                    }
                    else if ((this.type & FramebufferType.Depth) == FramebufferType.Depth)
                    {
                        // Create depth buffer texture
                        this.depthTexture = this.window.TextureManager.GetTexture2D(
                            null,
                            "Framebuffer '" + this.name + "' depth texture",
                            this.Width,
                            this.Height,
                            this.multisampling == 0,
                            this.multisampling == 0 && this.mipmaps,
                            false,
                            this.depthPixelInternalFormat,
                            this.depthPixelFormat,
                            this.depthPixelType,
                            false,
                            true,
                            this.multisampling);

                        GL.FramebufferTexture(
                            FramebufferTarget.Framebuffer,
                            FramebufferAttachment.DepthAttachment,
                            this.depthTexture.TextureIndex,
                            0);
                        GL.ClearDepth(1);

                        GL.Clear(ClearBufferMask.DepthBufferBit);
                    }
                    else if ((this.type & FramebufferType.Stencil) == FramebufferType.Stencil)
                    {
                        throw new NotImplementedException();
                    }
                }

                // The default framebuffer is bound again so that later drawing goes to the screen.
                GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);

            }
            catch (Exception ex)
            {
                MessageHandler.ErrorMessageFromException("Error loading a framebuffer", ex);
                // On any failure the partly created framebuffer and its textures are released and
                // false is returned, leaving the index at -1.
                this.Unload();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Resize the framebuffer.
        /// </summary>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        public void Resize(int width, int height)
        {
            // Resize binds this framebuffer itself and leaves the default framebuffer (0) bound
            // afterwards. Each texture is reattached after resizing, in case the resize gave it a
            // new texture index.
            this.width = width;
            this.height = height;

            GL.BindFramebuffer(FramebufferTarget.Framebuffer, this.framebufferIndex);

            if (this.colorTexture != null)
            {
                this.colorTexture.Resize(width, height);
                GL.FramebufferTexture(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, this.colorTexture.TextureIndex, 0);
            }

            // DepthAndStencil is checked first so that a depth-stencil texture is reattached at
            // the combined point and not at the depth point.
            if ((this.type & FramebufferType.DepthAndStencil) == FramebufferType.DepthAndStencil)
            {
                this.depthTexture.Resize(width, height);
                GL.FramebufferTexture(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthStencilAttachment, this.depthTexture.TextureIndex, 0);
            }
            else if ((this.type & FramebufferType.Depth) == FramebufferType.Depth)
            {
                this.depthTexture.Resize(width, height);
                GL.FramebufferTexture(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, this.depthTexture.TextureIndex, 0);
            }

            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
        }

        /// <summary>
        /// Unbind the framebuffer, default framebuffer will be used instead.
        /// As recommended in http://www.opentk.com/node/1694#comment-8111.
        /// </summary>
        public void Unbind()
        {
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
        }

        /// <summary>
        /// Unload the framebuffer.
        /// </summary>
        public void Unload()
        {
            this.Unbind();
            // The index is reset to -1 so that a later Bind or Unload does not use the deleted
            // name.
            GL.DeleteFramebuffers(1, ref this.framebufferIndex);
            this.framebufferIndex = -1;

            // Textures are released according to type flags, so textures supplied through
            // AttachTexture are handed to the texture manager for removal as well.
            if ((this.type & FramebufferType.Color) == FramebufferType.Color)
            {
                this.window.TextureManager.Remove(this.colorTexture);
                this.colorTexture = null;
            }

            if ((this.type & FramebufferType.Depth) == FramebufferType.Depth)
            {
                this.window.TextureManager.Remove(this.depthTexture);
                this.depthTexture = null;
            }
        }

        #endregion
    }
}
