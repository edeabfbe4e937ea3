/*
 * Creates a Sprite for the device in Load, before the base load runs, and disposes and clears it
 * in Dispose.
 */
using SlimDX.Direct3D9;

namespace SlimEngine.Resources
{
    class SpriteResource:Resource
    {
        internal Sprite sprite;

        internal override void Load(MyDevice device)
        {
            sprite = new Sprite(device);
            base.Load(device);
        }
       
        public override void Dispose()
        {
            sprite.Dispose();
            sprite = null;
            base.Dispose();
        }
    }
}
