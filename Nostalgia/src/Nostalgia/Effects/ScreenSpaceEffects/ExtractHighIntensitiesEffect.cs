/*
 * Reuses the pass-through drawing unchanged, replacing only the fragment shader source and the
 * entry prefix and adding one parameter. As a result, the base Load picks
 * ExtractHighIntensitiesFragmentShader, or ExtractHighIntensitiesMSFragmentShader for a
 * multisampled texture. All remaining constructor arguments go straight to the base.
 */
namespace Nostalgia.Effects.ScreenSpaceEffects {
    /// <summary>
    /// Draws only the parts of a texture brighter than a threshold, the source of the bloom.
    /// </summary>
    public class ExtractHighIntensitiesEffect : PassThroughEffect {
        /// <summary>
        /// There is no setter, so the threshold is fixed for the lifetime of the effect.
        /// </summary>
        private float threshold;

        public ExtractHighIntensitiesEffect(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, bool fullscreenEffect, Nostalgia.Enumerations.FramebufferBehavior framebufferBehavior, Nostalgia.Resources.Framebuffer framebuffer, int x, int width, int y, int height, float threshold, bool flip = false, Nostalgia.Enumerations.BlendMode blendMode = Nostalgia.Enumerations.BlendMode.Premultiplied) : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer, x, width, y, height, flip, blendMode) {
            this.threshold = threshold;
        }

        protected override string FragmentShaderSource { get { return Nostalgia.Properties.ShaderResources.ExtractHighIntensitiesFragmentShader; } }

        protected override string FragmentShaderEntryPrefix { get { return "ExtractHighIntensities"; } }

        /// <summary>
        /// The base calls this at Load and on every Draw with the shader bound, so the threshold is
        /// sent again each frame.
        /// </summary>
        protected override void SetParameters(Nostalgia.Resources.Shader shader) {
            shader.Set(OpenTK.Graphics.OpenGL.ShaderType.FragmentShader, "threshold", this.threshold);
        }
    }
}
