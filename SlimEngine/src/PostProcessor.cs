/*
 * Draws a texture onto a render target through a screen quad, using a chosen shader and blend
 * state, and then makes the back buffer the active target again. Render targets created here are
 * pooled by size and marked InUse when handed out. Screen quads are cached, one per destination
 * size, and reused across transfers. PingPongRT pairs two pooled targets, so repeated Transfer
 * calls can read the last result and write into the other target.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using System.Drawing;

namespace SlimEngine
{
    public class PostProcessor : IDisposable
    {
        private SceneObject screenQuad;
        Renderer renderer;
        ResourcePool pool;
        GeometryFactory factory;
        List<PPRenderTarget> usedRTs = new List<PPRenderTarget>();
        private Dictionary<Size, ScreenQuad> sqCache = new Dictionary<Size, ScreenQuad>();



        public PostProcessor(ResourcePool pool, Renderer renderer, GeometryFactory factory)
        {
            this.pool = pool;
            this.renderer = renderer;
            this.factory = factory;

        }
        /// <summary>
        /// This changes the cached quad's Material and Effect, so each transfer to a target of the
        /// same size overwrites the settings left by the previous one.
        /// </summary>
        private SceneObject GetScreenQuad(IRenderTarget destination, DXTexture texture, IEffectShader shader, AlphaBlendState alphaBlending)
        {
            SceneObject result = GetScreenQuad(destination.Size);
            result.Material = new ComplexMaterial(texture, alphaBlending);
            result.Effect = shader;
            return result;
        }


        /// <summary>
        /// Reads pp.Source into pp.Destination and then swaps them, so the next call reads what was
        /// just written.
        /// </summary>
        public void Transfer(PingPongRT pp, IEffectShader shader, AlphaBlendState alphaBlending)
        {
            this.Transfer(pp.Source, pp.Destination, shader, alphaBlending);
            pp.Swap();
        }
        public void Transfer(DXTexture texture, IRenderTarget destination, IEffectShader shaderToUse, AlphaBlendState alphaBlending)
        {
            screenQuad = GetScreenQuad(destination, texture, shaderToUse, alphaBlending);
            destination.Activate();
            screenQuad.Render(renderer);
            // The back buffer is activated after every transfer, whichever target was active
            // before.
            renderer.Device.BackBuffer.Activate();
        }
        public void Transfer(IRenderTarget source, IRenderTarget destination, IEffectShader shaderToUse, AlphaBlendState alphaBlending)
        {
            Transfer(source.Texture, destination, shaderToUse, alphaBlending);
        }


        PPRenderTarget CreateRenderTarget(Size size)
        {
            PPRenderTarget result = new PPRenderTarget(pool.CreateRenderTarget(size.Width, size.Height, false, SlimDX.Direct3D9.MultisampleType.None, 0));
            usedRTs.Add(result);
            return result;
        }

        /// <summary>
        /// retrieves a RT with no multisampling and size (width, height)
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public PPRenderTarget GetRenderTarget(Size size)
        {
            // Takes the first pooled target with a matching size that is not InUse. If there is
            // none, it creates one and calls itself again, and that call finds the new target
            // because it is free and matches. Returned targets are marked InUse, so later requests
            // for the same size get a different target until the flag is cleared.
            PPRenderTarget renderTarget = null;
            foreach (PPRenderTarget rt in usedRTs)
            {
                if (rt.RT.Size.Equals(size)
                    && !rt.InUse)
                {
                    renderTarget = rt;
                    break;
                }
            }
            if (renderTarget == null)
            {
                CreateRenderTarget(size);
                return GetRenderTarget(size);
            }
            renderTarget.InUse = true;
            return renderTarget;
        }

        public PingPongRT GetPingPongRT(Size size)
        {
            // The two targets are always different, because the first is marked InUse before the
            // second search runs.
            return new PingPongRT(GetRenderTarget(size), GetRenderTarget(size));
        }

        private ScreenQuad GetScreenQuad(Size destinationSize)
        {
            ScreenQuad result;
            if (sqCache.TryGetValue(destinationSize, out result)) return result;
            result = factory.CreateScreenQuad(destinationSize);
            // The quad's Size equals destinationSize, because CreateScreenQuad passes the size
            // through unchanged, so later lookups for that size find this quad.
            sqCache.Add(result.Size, result);
            return result;
        }



        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
