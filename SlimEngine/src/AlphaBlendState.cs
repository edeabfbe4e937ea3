/*
 * Bundles the alpha-blending settings into one value: the enable flag, the source and destination
 * blend factors, a constant blend colour, and the alpha texture stage operation with its two
 * arguments. Both constructors set the alpha stage to select the texture's alpha. None is a preset
 * with blending off.
 */
using SlimDX.Direct3D9;
using SlimDX;

namespace SlimEngine
{
    public struct AlphaBlendState : State
    {
        public bool AlphaBlendEnable;
        public int NotInitializedCheck;
        public Blend SourceBlend;
        public Blend DestBlend;
        public Color4 BlendFactor;
        public TextureOperation AlphaOperation;
        public TextureArgument AlphaArg1;
        public TextureArgument AlphaArg2;

        /// <summary>
        /// Uses opaque white (1,1,1,1) as the constant blend factor.
        /// </summary>
        public AlphaBlendState(bool enabled, Blend sourceBlend, Blend destBlend)
            : this(enabled, sourceBlend, destBlend, new Color4(1, 1, 1, 1))
        { }

        public AlphaBlendState(bool enabled, Blend sourceBlend, Blend destBlend, Color4 blendFactor)
        {
            this.AlphaBlendEnable = enabled;
            this.SourceBlend = sourceBlend;
            this.DestBlend = destBlend;
            this.BlendFactor = blendFactor;
            this.AlphaArg1 = TextureArgument.Texture;
            this.AlphaArg2 = TextureArgument.Diffuse;
            this.AlphaOperation = TextureOperation.SelectArg1;
            // A default-constructed value leaves this at 0, so 1 marks a value built through a
            // constructor.
            this.NotInitializedCheck = 1;
        }

        public static readonly AlphaBlendState None =
            new AlphaBlendState(false, Blend.One, Blend.One);
    }
}
