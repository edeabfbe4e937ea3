using Nostalgia.Objects.SceneObjects;

namespace Nostalgia.Effects.ScreenSpaceEffects {
    /// <summary>
    /// Radial blur of a light pass texture towards the light's position on screen, which gives
    /// the light shafts (volumetric light scattering).
    /// </summary>
    public class LightShaftEffect : PassThroughEffect {
        private float decay;
        private float density;
        private float exposure;
        private float weight;
        private int samples;

        private Light light;

        public LightShaftEffect(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, bool fullscreenEffect, Nostalgia.Enumerations.FramebufferBehavior framebufferBehavior, Nostalgia.Resources.Framebuffer framebuffer, int x, int width, int y, int height, Light light, float decay, float density, float weight, float exposure, int samples, bool flip = false) : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer, x, width, y, height, flip) {
            this.light = light;
            this.decay = decay;
            this.density = density;
            this.weight = weight;
            this.exposure = exposure;
            this.samples = samples;
        }

        protected override string FragmentShaderSource { get { return Nostalgia.Properties.ShaderResources.LightShaftFragmentShader; } }

        protected override string FragmentShaderEntryPrefix { get { return "LightShaft"; } }

        /// <summary>
        /// The camera moves, so the light's position in texture space (0..1) is computed again on
        /// every draw; a light behind the camera is mirrored by the divide.
        /// </summary>
        protected override void SetParameters(Nostalgia.Resources.Shader shader) {
            OpenTK.Vector4 position = OpenTK.Vector4.Transform(this.light.Origin, this.objectCollection.ActiveCamera.ViewProjectionMatrix);
            OpenTK.Vector2 screenPosition = new OpenTK.Vector2(position.X / position.W * 0.5f + 0.5f, position.Y / position.W * 0.5f + 0.5f);

            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "lightPositionOnScreen", screenPosition);
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "decay", this.decay);
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "density", this.density);
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "weight", this.weight);
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "exposure", this.exposure);
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "samples", this.samples);
        }
    }
}
