/*
 * Bundles the texture slots, alpha blending, point sprite and filter settings used for a draw, and
 * pushes them onto a Renderer through Apply. Texture is slot 0 of the texture list, and
 * MultiTextures exposes the whole list, which Apply binds slot by slot. Null is a shared instance
 * that has no texture and no blending or point sprites. Clone makes a shallow copy, so the copy
 * and the original share the same texture list.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    public class ComplexMaterial : ICloneable
    {
        public PointSpriteState PointSpriteState
        {
            get { return pointSpriteState; }
            private set
            {
                pointSpriteState = value;
            }
        }
        public DXTexture Texture
        {
            get { return textures[0]; }
            private set { textures[0] = value; }
        }

        public IList<DXTexture> MultiTextures
        {
            get
            { return textures; }
            private set
            {
                textures = value;
            }
        }

        public AlphaBlendState AlphaBlending
        {
            get { return alphaBlendState; }
            set
            {
                alphaBlendState = value;
            }
        }
        public TextureFilterState FilterState { get; set; }
        /// <summary>
        /// The list starts with one null entry so that the Texture setter, which writes index 0
        /// from the constructor, has a slot to write to instead of throwing.
        /// </summary>
        private IList<DXTexture> textures = new List<DXTexture>(1){null};
        private AlphaBlendState alphaBlendState = AlphaBlendState.None;
        private PointSpriteState pointSpriteState;

        public static readonly ComplexMaterial Null;
        static ComplexMaterial()
        {
            Null = new ComplexMaterial(null, AlphaBlendState.None, PointSpriteState.None);
        }
        public ComplexMaterial(DXTexture texture) : this(texture, AlphaBlendState.None, PointSpriteState.None){}
        public ComplexMaterial(DXTexture texture, AlphaBlendState alphaBlending) : this(texture, alphaBlending, PointSpriteState.None){}
        public ComplexMaterial(DXTexture texture, AlphaBlendState alphaBlending, PointSpriteState pointSpriteState)
        {
            Texture = texture;
            PointSpriteState = pointSpriteState;
            this.alphaBlendState = alphaBlending;
            
            FilterState = new TextureFilterState(TextureFilter.Linear, TextureFilter.Linear, TextureFilter.Linear);

        }

        internal void Apply(Renderer renderer)
        {
            // Each list index becomes the renderer's texture stage, so the slot order here is the
            // stage order.
            for (int i=0; i< textures.Count; i++)
            {
                renderer.SetTexture(i, textures[i]);
            }
            renderer.SetState(PointSpriteState);
            renderer.SetState(alphaBlendState);
        }

        public object Clone()
        {
            // MemberwiseClone copies the list reference, not the list, so both materials see
            // changes to the same textures.
            return this.MemberwiseClone();
        }
    }
}
