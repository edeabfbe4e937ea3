/*
 * Blurs a source texture into the effect's framebuffer through repeated separable passes. Each
 * pass blurs vertically into a temporary texture, then horizontally back into the framebuffer's
 * own color texture, so the output of one pass is the input of the next. Load must run after the
 * Texture setter: it picks fragment entry points and sample counts from the source's type, builds
 * the temporary target in the framebuffer color texture's format, and places a plane over the
 * region. Draw then swaps color attachments and shaders for each pass, Resize moves the plane, and
 * Unload frees what Load made.
 */
using System;

namespace Nostalgia.Effects.ScreenSpaceEffects {
    public class BlurTextureEffect : Effect {
        /// <summary>
        /// Passed to the plane in Load and not read anywhere else.
        /// </summary>
        private bool flip;

        /// <summary>
        /// Region in pixels, set by the constructor and by Resize and turned into clip-space
        /// coordinates.
        /// </summary>
        private int height;
        /// <summary>
        /// Number of vertical-then-horizontal pass pairs Draw runs; zero or less draws nothing but
        /// still changes blend and depth state.
        /// </summary>
        private int passes;
        private int width;
        private int x;
        private int y;

        /// <summary>
        /// Chooses the blend function in Draw: Additive adds the colors, Premultiplied expects
        /// color already multiplied by alpha, and any other value weights by source alpha.
        /// </summary>
        private Nostalgia.Enumerations.BlendMode blendMode = Nostalgia.Enumerations.BlendMode.Premultiplied;

        /// <summary>
        /// Left, right, bottom and top edges in clip space; this is full screen until Load computes
        /// the region.
        /// </summary>
        private OpenTK.Vector4 coordinates = new OpenTK.Vector4(-1.0f, 1.0f, -1.0f, 1.0f);

        private Nostalgia.Objects.DrawableObjects.HudObjects.Plane plane;

        private Nostalgia.Resources.Shader horizontalPassShader;
        /// <summary>
        /// Its fragment entry point follows the source texture's type, while verticalPassShader's
        /// follows the framebuffer color texture's type; Draw uses whichever one matches the
        /// texture it samples.
        /// </summary>
        private Nostalgia.Resources.Shader verticalPassMSShader;
        private Nostalgia.Resources.Shader verticalPassShader;

        /// <summary>
        /// This is the framebuffer's own color texture, so the last horizontal pass leaves the blur
        /// in the framebuffer.
        /// </summary>
        private Nostalgia.Resources.Texture2D horizontalPassTargetTexture;
        /// <summary>
        /// Temporary texture with the same size and format as the horizontal target.
        /// </summary>
        private Nostalgia.Resources.Texture2D verticalPassTargetTexture;
        private Nostalgia.Resources.Texture2D texture;

        /// <summary>
        /// The argument order is x, width, y, height, unlike Resize's x, y, width, height. Nothing
        /// is loaded here, because Load needs the source texture first.
        /// </summary>
        public BlurTextureEffect(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, bool fullscreenEffect, Nostalgia.Enumerations.FramebufferBehavior framebufferBehavior, Nostalgia.Resources.Framebuffer framebuffer, int x, int width, int y, int height, int passes, bool flip = false, Nostalgia.Enumerations.BlendMode blendMode = Nostalgia.Enumerations.BlendMode.Premultiplied) : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer) {
            this.flip = flip;

            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;

            this.passes = passes;

            this.blendMode = blendMode;
        }

        /// <summary>
        /// Write-only; it must be set before Load, which reads its type, size and sample count, and
        /// before Draw.
        /// </summary>
        public Nostalgia.Resources.Texture2D Texture {set {texture = value;}}

        public override void Draw(long frameCounter = 0L, long elapsedTime = 0L) {
            this.BindFramebuffer();

            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            if (this.blendMode == Nostalgia.Enumerations.BlendMode.Additive) {
                OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.One, OpenTK.Graphics.OpenGL.BlendingFactorDest.One);
            }
            else if (blendMode == Nostalgia.Enumerations.BlendMode.Premultiplied) {
                OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.One, OpenTK.Graphics.OpenGL.BlendingFactorDest.OneMinusSrcAlpha);
            }
            else {
                OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.SrcAlpha, OpenTK.Graphics.OpenGL.BlendingFactorDest.OneMinusSrcAlpha);
            }

            // Depth testing is off so the plane is never rejected; it is re-enabled at the end
            // whatever its earlier state.
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);

            Nostalgia.Resources.Texture2D targetTexture = null;

            // These locals shadow the fields: verticalPassShader is the shader for the current
            // vertical pass, and verticalPassMSShader, when not null, is the one to switch to
            // after pass 0.
            Nostalgia.Resources.Shader verticalPassShader = null;
            Nostalgia.Resources.Shader verticalPassMSShader = null;

            if (this.texture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample) {
                // Both textures are multisampled, so one MS shader reads the source and every
                // later horizontal target, and no switch is needed.
                if (this.Framebuffer.ColorTexture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample) {
                    verticalPassShader = this.verticalPassMSShader;
                    verticalPassMSShader = null;
                }
                else {
                    // The source is multisampled and the framebuffer is plain: pass 0 reads the
                    // source with the MS shader, and later passes read the plain horizontal target
                    // with the plain one.
                    verticalPassShader = this.verticalPassMSShader;
                    verticalPassMSShader = this.verticalPassShader;
                }
            }
            else if (this.Framebuffer.ColorTexture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample) {
                // Source is not multisampled but the framebuffer is: pass 0 reads the source
                // with verticalPassMSShader, which is then plain, and passes 1 and up read the
                // multisampled horizontal target with verticalPassShader, which is then MS.
                verticalPassShader = this.verticalPassMSShader;
                verticalPassMSShader = this.verticalPassShader;
            }
            else {
                // Both textures are plain, so the plain shader serves every pass.
                verticalPassShader = this.verticalPassShader;
                verticalPassMSShader = null;
            }

            for (int i = 0; i < this.passes; i++) {                
                // Vertical
                this.Framebuffer.AttachTexture(this.verticalPassTargetTexture, OpenTK.Graphics.OpenGL.FramebufferAttachment.ColorAttachment0, false);
                this.Framebuffer.Clear(Nostalgia.Enumerations.FramebufferBehavior.ClearColor);

                verticalPassShader.Bind();

                // Pass 0 blurs the source, and every later pass blurs the previous horizontal
                // result again, so the blur widens as passes grow.
                if (i == 0) {
                    targetTexture = this.texture;
                }
                else {
                    targetTexture = this.horizontalPassTargetTexture;
                }

                targetTexture.Bind(OpenTK.Graphics.OpenGL.TextureUnit.Texture0);
                this.plane.Draw(frameCounter, verticalPassShader, this.window);
                targetTexture.Unbind();

                verticalPassShader.Unbind();

                // The swap happens once, after pass 0, because from then on the vertical pass
                // samples the horizontal target, whose type may differ from the source's.
                if (verticalPassMSShader != null) {
                    verticalPassShader = verticalPassMSShader;
                    verticalPassMSShader = null;
                }

                // Horizontal
                this.Framebuffer.AttachTexture(this.horizontalPassTargetTexture, OpenTK.Graphics.OpenGL.FramebufferAttachment.ColorAttachment0, false);
                this.Framebuffer.Clear(Nostalgia.Enumerations.FramebufferBehavior.ClearColor);

                this.horizontalPassShader.Bind();

                targetTexture = this.verticalPassTargetTexture;

                targetTexture.Bind(OpenTK.Graphics.OpenGL.TextureUnit.Texture0);
                this.plane.Draw(frameCounter, this.horizontalPassShader, this.window);
                targetTexture.Unbind();

                this.horizontalPassShader.Unbind();
            }

            // Leaves depth testing on and blending off regardless of the state before Draw.
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
        }

        public override void Load() {
            // Horizontal results land straight in the framebuffer's color texture, so no final
            // copy is needed.
            this.horizontalPassTargetTexture = this.Framebuffer.ColorTexture;

            // Copies every property of the horizontal target, multisampling included, so the
            // horizontal shader, chosen by the framebuffer texture's type, can read it.
            this.verticalPassTargetTexture = this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(null, "TemporaryBlurEffectTexture", this.horizontalPassTargetTexture.Width, this.horizontalPassTargetTexture.Height, this.horizontalPassTargetTexture.LinearFilter, this.horizontalPassTargetTexture.Mipmap, this.horizontalPassTargetTexture.Repeat, this.horizontalPassTargetTexture.PixelInternalFormat, this.horizontalPassTargetTexture.PixelFormat, this.horizontalPassTargetTexture.PixelType, this.horizontalPassTargetTexture.ShadowMap, this.horizontalPassTargetTexture.FramebufferTexture, this.horizontalPassTargetTexture.Multisampling);

            this.horizontalPassShader = new Nostalgia.Resources.Shader(this.window.CgContext) {
                VertexShaderSource = Nostalgia.Properties.ShaderResources.PassThroughShader,
                VertexShaderEntryFunction = "PassThroughVertexShader",
                FragmentShaderSource = Nostalgia.Properties.ShaderResources.BlurTextureFragmentShader,
                FragmentShaderEntryFunction = (this.Framebuffer.ColorTexture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample ? "BlurTextureHorizontalMSFragmentShader" : "BlurTextureHorizontalFragmentShader")
            };
            // Its entry point follows the source texture's type, whatever the field name suggests.
            this.verticalPassMSShader = new Nostalgia.Resources.Shader(this.window.CgContext) {
                VertexShaderSource = Nostalgia.Properties.ShaderResources.PassThroughShader,
                VertexShaderEntryFunction = "PassThroughVertexShader",
                FragmentShaderSource = Nostalgia.Properties.ShaderResources.BlurTextureFragmentShader,
                FragmentShaderEntryFunction = (this.texture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample ? "BlurTextureVerticalMSFragmentShader" : "BlurTextureVerticalFragmentShader")
            };
            this.verticalPassShader = new Nostalgia.Resources.Shader(this.window.CgContext) {
                VertexShaderSource = Nostalgia.Properties.ShaderResources.PassThroughShader,
                VertexShaderEntryFunction = "PassThroughVertexShader",
                FragmentShaderSource = Nostalgia.Properties.ShaderResources.BlurTextureFragmentShader,
                FragmentShaderEntryFunction = (this.Framebuffer.ColorTexture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample ? "BlurTextureVerticalMSFragmentShader" : "BlurTextureVerticalFragmentShader")
            };

            // Each shader gets its texture size and sample count from the texture it samples: the
            // vertical target for the horizontal shader, the source for verticalPassMSShader, and
            // the framebuffer texture for verticalPassShader.
            this.horizontalPassShader.Load();
            this.horizontalPassShader.Bind();
            this.horizontalPassShader.GetFragmentShaderParameter("colorTextureSize", false).Set(this.verticalPassTargetTexture.TextureSize);
            if (this.verticalPassTargetTexture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample)
                this.horizontalPassShader.GetFragmentShaderParameter("numSamples", false).Set(this.verticalPassTargetTexture.Multisampling);
            this.horizontalPassShader.Unbind();

            this.verticalPassMSShader.Load();
            this.verticalPassMSShader.Bind();
            this.verticalPassMSShader.GetFragmentShaderParameter("colorTextureSize", false).Set(this.texture.TextureSize);
            if (this.texture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample)
                this.verticalPassMSShader.GetFragmentShaderParameter("numSamples", false).Set(this.texture.Multisampling);
            this.verticalPassMSShader.Unbind();

            this.verticalPassShader.Load();
            this.verticalPassShader.Bind();
            this.verticalPassShader.GetFragmentShaderParameter("colorTextureSize", false).Set(this.Framebuffer.ColorTexture.TextureSize);
            if (this.Framebuffer.ColorTexture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample)
                this.verticalPassShader.GetFragmentShaderParameter("numSamples", false).Set(this.Framebuffer.ColorTexture.Multisampling);
            this.verticalPassShader.Unbind();

            // The region maps to clip space by the size of its target, the framebuffer, as
            // PassThroughEffect maps it. Example: a framebuffer 800 wide, x=0, width=800 gives
            // -1..1; x=400, width=400 gives 0..1. Values are clamped to the -1..1 clip range.
            this.coordinates = new OpenTK.Vector4(
                Math.Max(Math.Min(Convert.ToSingle(this.x) / Convert.ToSingle(this.Framebuffer.Width) * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min((Convert.ToSingle(this.x) + Convert.ToSingle(this.width)) / Convert.ToSingle(this.Framebuffer.Width) * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min(Convert.ToSingle(this.y) / Convert.ToSingle(this.Framebuffer.Height) * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min((Convert.ToSingle(this.y) + Convert.ToSingle(this.height)) / Convert.ToSingle(this.Framebuffer.Height) * 2.0f - 1.0f, 1.0f), -1.0f)
            );

            // The plane is built once here; Resize only moves its vertices.
            this.plane = new Nostalgia.Objects.DrawableObjects.HudObjects.Plane(coordinates.X, coordinates.Y, coordinates.Z, coordinates.W, flip);
            this.plane.Load(this.horizontalPassShader);
        }

        /// <summary>
        /// Treats the new size as the region's size and keeps its corner.
        /// </summary>
        public override void Resize(int width, int height) {
            this.Resize(this.x, this.y, width, height);
        }

        public void Resize(int x, int y, int width, int height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;

            // Unlike Load, this maps against the window's size. Example: with a window 1024 high,
            // y=256 and height=512 give 256/1024*2-1=-0.5 and 768/1024*2-1=0.5, while y=-100 would
            // clamp the bottom to -1.
            this.coordinates = new OpenTK.Vector4(
                Math.Max(Math.Min(Convert.ToSingle(this.x) / Convert.ToSingle(this.window.Width) * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min((Convert.ToSingle(this.x) + Convert.ToSingle(width)) / Convert.ToSingle(this.window.Width) * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min(Convert.ToSingle(this.y) / Convert.ToSingle(this.window.Height) * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min((Convert.ToSingle(this.y) + Convert.ToSingle(height)) / Convert.ToSingle(this.window.Height) * 2.0f - 1.0f, 1.0f), -1.0f)
            );

            // Requires Load to have created the plane first.
            this.plane.ChangeVertexOffset(this.coordinates.X, this.coordinates.Y, this.coordinates.Z, this.coordinates.W);
        }

        /// <summary>
        /// There is no per-frame state; all the work happens in Draw.
        /// </summary>
        public override void Update(OpenTK.FrameEventArgs e) {
            
        }

        /// <summary>
        /// Releases the shaders, the temporary vertical target and the plane; the horizontal
        /// target is the framebuffer's own texture and stays.
        /// </summary>
        public override void Unload() {
            // Each resource is nulled after release, so a second Unload does nothing.
            if (this.horizontalPassShader != null) {
                this.horizontalPassShader.Unload();
                this.horizontalPassShader = null;
            }

            if (this.verticalPassMSShader != null) {
                this.verticalPassMSShader.Unload();
                this.verticalPassMSShader = null;
            }

            if (this.verticalPassShader != null) {
                this.verticalPassShader.Unload();
                this.verticalPassShader = null;
            }

            if (this.verticalPassTargetTexture != null) {
                // The temporary target came from the window's texture manager and goes back
                // through it; the source set by Texture is left alone.
                this.objectCollection.ActiveWindow.TextureManager.Remove(this.verticalPassTargetTexture);
                this.verticalPassTargetTexture = null;
            }

            if (this.plane != null) {
                this.plane.Unload();
                this.plane = null;
            }
        }
    }
}
