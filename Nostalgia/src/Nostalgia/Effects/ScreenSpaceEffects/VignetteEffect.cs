namespace Nostalgia.Effects.ScreenSpaceEffects {
    /// <summary>
    /// Draws a texture like the pass-through effect and darkens it towards the edges.
    /// </summary>
    public class VignetteEffect : PassThroughEffect {
        private float bias;
        private float radius;

        public VignetteEffect(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, bool fullscreenEffect, Nostalgia.Enumerations.FramebufferBehavior framebufferBehavior, Nostalgia.Resources.Framebuffer framebuffer, int x, int width, int y, int height, bool flip = false, Nostalgia.Enumerations.BlendMode blendMode = Nostalgia.Enumerations.BlendMode.Premultiplied) : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer, x, width, y, height, flip, blendMode) {
        }

        /// <summary>
        /// The brightness reached at Radius from the centre.
        /// </summary>
        public float Bias {get {return bias;} set {bias = value;}}

        /// <summary>
        /// The distance from the centre, in half-screens, over which the brightness falls to Bias.
        /// </summary>
        public float Radius {get {return radius;} set {radius = value;}}

        protected override string FragmentShaderSource { get { return Nostalgia.Properties.ShaderResources.VignetteFragmentShader; } }

        protected override string FragmentShaderEntryPrefix { get { return "Vignette"; } }

        protected override void SetParameters(Nostalgia.Resources.Shader shader) {
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "bias", this.bias);
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "radius", this.radius);
        }
    }
}
