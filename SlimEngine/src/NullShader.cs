using System;

namespace SlimEngine
{
    class NullShader : IEffectShader
    {
        /// <summary>
        /// Nothing to set up, because this shader uses no effect.
        /// </summary>
        public void Begin(Renderer renderer)
        {
            //do absolutly nothing
        }

        /// <summary>
        /// Runs a single pass with a default PassInfo.
        /// </summary>
        public void Draw(Renderer renderer, Action<PassInfo> render)
        {
            //just call the rendering delegate immidiatly
            render(new PassInfo());
        }

        public void End()
        {
            //do absolutly nothing also
        }
    }
}
