/*
 * Looks up a named technique in an effect and caches its handle and pass count; Dispose releases
 * the handle.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using FWSim;

namespace SlimEngine
{
    public class TechniqueHandle : IDisposable
    {
        internal readonly EffectHandle Handle;
        public readonly string Name;
        public readonly int NrPasses;

        public TechniqueHandle(EffectShader effect, string techniqueName)
        {
            Handle = effect.effect.GetTechnique(techniqueName);
            // A null handle, as for a name the effect lacks, stops construction here, before the
            // pass count is read.
            if (Handle == null)
            {
                throw new Exception("Technique Handle " + techniqueName + " not found.");
            }

            Name = techniqueName;
            NrPasses = effect.effect.GetTechniqueDescription(Handle).Passes;
        }

        public void Dispose()
        {
            if (Handle != null)
            {
                Handle.Dispose();
            }
        }


    }
}
