/*
 * A disposable object that draws itself through a given Renderer.
 */
using System;

namespace SlimEngine
{
    public interface IRenderable : IDisposable
    {
        void Render(Renderer renderer);
    }
}
