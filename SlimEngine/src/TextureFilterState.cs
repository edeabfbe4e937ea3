/*
 * Holds the minification, magnification and mip filters for texture sampling as one value. Equals
 * compares all three, and None turns every filter off.
 */
using SlimDX.Direct3D9;

namespace SlimEngine
{
    public struct TextureFilterState : State
    {
        public TextureFilter Min;
        public TextureFilter Mag;
        public TextureFilter Mip;

        public TextureFilterState(TextureFilter min, TextureFilter mag, TextureFilter mip)
        {
            this.Min = min;
            this.Mag = mag;
            this.Mip = mip;
        }

        public bool Equals(TextureFilterState b)
        {
            return this.Min == b.Min && this.Mag == b.Mag && this.Mip == b.Mip;
        }

        public static TextureFilterState None = new TextureFilterState(TextureFilter.None, TextureFilter.None, TextureFilter.None);
    }
}
