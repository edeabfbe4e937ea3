/*
 * Declares an effect shader driven by Begin, then Draw with a callback receiving PassInfo, then
 * End.
 */
using System;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    public interface IEffectShader
    {
        void Begin(Renderer renderer);
        void Draw(Renderer renderer, Action<PassInfo> render);
        void End();
    }
}
