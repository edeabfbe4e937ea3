using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    /// <summary>
    /// Wrapper auf SlimDX.Direct3D9.RenderToSurface zum Rendern in eine Textur.
    /// </summary>
    public class RTS
    {
        MyDevice device;
        Viewport viewport;
        Texture texture;

        internal RenderToSurface RenderToSurface
        {
            get;
            set;
        }

        internal bool HasBegun
        {
            get;
            set;
        }

        public void Begin()
        {
            // The scene is set up with the viewport stored at construction, the texture's, not
            // the device's current one. Begin and End must be called as a pair.
            RenderToSurface.BeginScene(texture.GetSurfaceLevel(0), viewport);
            HasBegun = true;
        }

        public void End()
        {
            // The flag is cleared before EndScene, so it reads false even if EndScene throws.
            HasBegun = false;
            RenderToSurface.EndScene(Filter.Linear);
        }

        internal RTS(MyDevice device, Texture texture, RenderToSurface renderToSurf, Viewport viewport)
        {
            this.device = device;
            this.viewport = viewport;
            this.RenderToSurface = renderToSurf;
            this.texture = texture;
            this.HasBegun = false;
        }
    }
}
