using System;

namespace Nostalgia.Effects.ScreenSpaceEffects {
    /// <summary>
    /// Draws a texture onto a region of its framebuffer (or of the window) with the chosen
    /// blending; the other screen-space effects draw the same way with their own fragment shader.
    /// </summary>
    public class PassThroughEffect : Effect {
        private bool flip;

        private int height;
        private int width;
        private int x;
        private int y;

        private Nostalgia.Enumerations.BlendMode blendMode = Nostalgia.Enumerations.BlendMode.Premultiplied;

        private Nostalgia.Objects.DrawableObjects.HudObjects.Plane plane;

        private Nostalgia.Resources.Shader shader;

        private Nostalgia.Resources.Texture2D texture;

        public PassThroughEffect(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, bool fullscreenEffect, Nostalgia.Enumerations.FramebufferBehavior framebufferBehavior, Nostalgia.Resources.Framebuffer framebuffer, int x, int width, int y, int height, bool flip = false, Nostalgia.Enumerations.BlendMode blendMode = Nostalgia.Enumerations.BlendMode.Premultiplied) : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer) {
            this.flip = flip;

            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;

            this.blendMode = blendMode;
        }

        public Nostalgia.Resources.Texture2D Texture {set {texture = value;}}

        /// <summary>
        /// The shader source holding the fragment entry points; the entry is the prefix followed by
        /// "FragmentShader", or "MSFragmentShader" for a multisampled texture.
        /// </summary>
        protected virtual string FragmentShaderSource { get { return Nostalgia.Properties.ShaderResources.PassThroughShader; } }

        protected virtual string FragmentShaderEntryPrefix { get { return "PassThrough"; } }

        /// <summary>
        /// Called at Load and on every Draw with the shader bound, for the parameters of the
        /// subclass.
        /// </summary>
        protected virtual void SetParameters(Nostalgia.Resources.Shader shader) {
        }

        public override void Draw(long frameCounter = 0L, long elapsedTime = 0L) {
            this.BindFramebuffer();

            // The same blend states as the blur: Additive One/One, Premultiplied
            // One/OneMinusSrcAlpha, any other mode SrcAlpha/OneMinusSrcAlpha.
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            if (this.blendMode == Nostalgia.Enumerations.BlendMode.Additive) {
                OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.One, OpenTK.Graphics.OpenGL.BlendingFactorDest.One);
            }
            else if (this.blendMode == Nostalgia.Enumerations.BlendMode.Premultiplied) {
                OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.One, OpenTK.Graphics.OpenGL.BlendingFactorDest.OneMinusSrcAlpha);
            }
            else {
                OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.SrcAlpha, OpenTK.Graphics.OpenGL.BlendingFactorDest.OneMinusSrcAlpha);
            }
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);

            this.shader.Bind();
            this.SetParameters(this.shader);

            this.texture.Bind(OpenTK.Graphics.OpenGL.TextureUnit.Texture0);
            this.plane.Draw(frameCounter, this.shader, this.window);
            this.texture.Unbind();

            this.shader.Unbind();

            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Blend);

            this.UnbindFramebuffer();
        }

        /// <summary>
        /// Texture must be assigned before Load, since its type picks the entry point and its size
        /// goes to the shader.
        /// </summary>
        public override void Load() {
            bool multisampled = this.texture.TextureType == Nostalgia.Enumerations.Texture2DType.Multisample;

            this.shader = new Nostalgia.Resources.Shader(this.window.CgContext) {
                VertexShaderSource = Nostalgia.Properties.ShaderResources.PassThroughShader,
                VertexShaderEntryFunction = "PassThroughVertexShader",
                FragmentShaderSource = this.FragmentShaderSource,
                FragmentShaderEntryFunction = this.FragmentShaderEntryPrefix + (multisampled ? "MSFragmentShader" : "FragmentShader")
            };

            this.shader.Load();
            this.shader.Bind();
            this.shader.GetFragmentShaderParameter("colorTextureSize", false).Set(this.texture.TextureSize);
            if (multisampled)
                this.shader.GetFragmentShaderParameter("numSamples", false).Set(this.texture.Multisampling);
            this.SetParameters(this.shader);
            this.shader.Unbind();

            // The region maps to clip space by the size of its target: the framebuffer, or the
            // window when there is none.
            OpenTK.Vector4 coordinates = this.ToClipSpace(
                this.Framebuffer == null ? this.window.Width : this.Framebuffer.Width,
                this.Framebuffer == null ? this.window.Height : this.Framebuffer.Height);

            this.plane = new Nostalgia.Objects.DrawableObjects.HudObjects.Plane(coordinates.X, coordinates.Y, coordinates.Z, coordinates.W, this.flip);
            this.plane.Load(this.shader);
        }

        public override void Resize(int width, int height) {
            this.Resize(this.x, this.y, width, height);
        }

        /// <summary>
        /// Maps the region in pixels to clip space by the window size; Load must have run.
        /// </summary>
        public void Resize(int x, int y, int width, int height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;

            OpenTK.Vector4 coordinates = this.ToClipSpace(this.window.Width, this.window.Height);
            this.plane.ChangeVertexOffset(coordinates.X, coordinates.Y, coordinates.Z, coordinates.W);
        }

        /// <summary>
        /// The region in pixels as lower x, upper x, lower y and upper y in clip space, for a
        /// target of the given size, clamped to -1..1.
        /// </summary>
        private OpenTK.Vector4 ToClipSpace(float targetWidth, float targetHeight) {
            return new OpenTK.Vector4(
                Math.Max(Math.Min(Convert.ToSingle(this.x) / targetWidth * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min((Convert.ToSingle(this.x) + Convert.ToSingle(this.width)) / targetWidth * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min(Convert.ToSingle(this.y) / targetHeight * 2.0f - 1.0f, 1.0f), -1.0f),
                Math.Max(Math.Min((Convert.ToSingle(this.y) + Convert.ToSingle(this.height)) / targetHeight * 2.0f - 1.0f, 1.0f), -1.0f));
        }

        public override void Update(OpenTK.FrameEventArgs e) {

        }

        public override void Unload() {
            if (this.shader != null) {
                this.shader.Unload();
                this.shader = null;
            }

            if (this.plane != null) {
                this.plane.Unload();
                this.plane = null;
            }
        }
    }
}
