/*
 * Compiles an effect from HLSL source held in a string and hands it to the EffectShader base. Load
 * compiles with level-3 optimization while SlimDX throws on errors, then puts the caller's
 * ThrowOnError value back and calls base.Load.
 */
using System;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    public class EffectFromMemoryShader : EffectShader
    {
        private string code;
        private Macro[] preprocessorDirectives;

        public EffectFromMemoryShader(MyDevice device, string code, string name, Macro[] preprocessorDirectives)
            : base(device, name)
        {
            // Both fields must be set before Load, which reads them.
            this.preprocessorDirectives = preprocessorDirectives;
            this.code = code;
            Load(device);
        }

        internal override void Load(MyDevice device)
        {
            string compileErrors;
            ShaderFlags shaderFlags = ShaderFlags.OptimizationLevel3;

            bool throwOnError = SlimDX.Configuration.ThrowOnError;
            // With ThrowOnError on, a failed compile surfaces as an exception from FromString, and
            // the finally block still restores the earlier setting.
            SlimDX.Configuration.ThrowOnError = true;
            SlimDX.Configuration.ThrowOnShaderCompileError = true;
            try
            {
                effect = Effect.FromString(device, code, preprocessorDirectives, null, null, shaderFlags, null, out compileErrors);
            }
            finally
            {
                SlimDX.Configuration.ThrowOnError = throwOnError;
            }

            // Reached only when FromString returned without throwing; a null effect stops here,
            // before base.Load.
            if (effect == null)
            {
                throw new Exception("Effect " + Name + " cannot be loaded");
            }

            base.Load(device);
        }
    }
}
