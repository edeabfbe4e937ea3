/*
 * Wraps a Direct3D 9 effect so the renderer can draw with it. Draw calls Begin, which starts the
 * effect and pushes the renderer's world, view and projection matrices and its viewport size into
 * whichever of the six semantic-bound parameters the effect declares. It then runs the caller's
 * callback once per pass of the current technique and calls End. Technique handles are created
 * once per name and cached until Dispose releases them, and every parameter object made here is
 * added to childResources. Load binds the semantic parameters and selects technique 0, so effect
 * must be assigned before Load, and Load must run before the first Draw.
 */
using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;
using SlimDX;
using System.Drawing;

namespace SlimEngine
{
    public abstract class EffectShader : Resource, IDisposable, IEffectShader
    {
        internal Effect effect;
        /// <summary>
        /// Holds one handle per technique name, created on first request by GetTechniqueHandle and
        /// reused after that; Dispose disposes every entry and empties the map.
        /// </summary>
        private Dictionary<string, TechniqueHandle> techniqueHandleCache = new Dictionary<string, TechniqueHandle>();
        protected TechniqueHandle currentTechnique;

        public EffectShader(MyDevice dev, string name)
            : base(name)
        {
        }

        /// <summary>
        /// InitParameters fills these through semantic lookups; a field stays null when the effect
        /// declares no parameter with that semantic, and UpdateParameters then skips it.
        /// </summary>
        private ShaderParameter<Matrix> WVP, World, View, Projection;
        private ShaderParameter<int> RTWidth, RTHeight;
        


        #region Passthrough functions

        public void BeginPass(int p)
        {
            effect.BeginPass(p);
        }

        public void EndPass()
        {
            effect.EndPass();


        }
        /// <summary>
        /// A repeated name returns the same TechniqueHandle instance, so SetTechnique can switch
        /// back and forth between techniques without creating new handles.
        /// </summary>
        protected TechniqueHandle GetTechniqueHandle(string techniqueName)
        {
            if (techniqueHandleCache.ContainsKey(techniqueName))
            {
                return techniqueHandleCache[techniqueName];
            }
            TechniqueHandle newHandle = new TechniqueHandle(this, techniqueName);
            techniqueHandleCache.Add(techniqueName, newHandle);
            
            return newHandle;
        }

        /// <summary>
        /// Every parameter obtained through GetParameter or GetParameterBySemantic comes through
        /// here, so each one is added to childResources.
        /// </summary>
        ShaderParameter<DataType> CreateParameter<DataType>(string name) where DataType :struct {
            ShaderParameter<DataType> result = new ShaderParameter<DataType>(this, name);
            childResources.Add(result);
            return result;
        }

        public ShaderParameter<DataType> GetParameter<DataType>(string name) where DataType : struct
        {

            // The handle only checks that the name exists; a missing name throws instead of
            // returning null, unlike GetParameterBySemantic. Each call creates a new
            // ShaderParameter, even for a name that was asked for before.
            EffectHandle sh = effect.GetParameter(null, name);
            if (sh == null) throw new Exception("Cannot find parameter " + name);
            return CreateParameter<DataType>(name);
        }

        public virtual void Begin(Renderer renderer)
        {
            effect.Begin(FX.DoNotSaveSamplerState); //all state stuff will happen on the outside, since it's responsible for the material and stuff!
            renderer.ResetAllRedundancyChecksHack();
            // Values are pushed once, at Begin; if the renderer's matrices change between passes,
            // UpdateParameters and then CommitChanges are needed before the change reaches the
            // shader inside an active pass.
            UpdateParameters(renderer);
        }

        void InitParameters()
        {
            this.WVP = GetParameterBySemantic<Matrix>("WVP");
            this.World = GetParameterBySemantic<Matrix>("World");
            this.View = GetParameterBySemantic<Matrix>("View");
            this.Projection = GetParameterBySemantic<Matrix>("Projection");
            this.RTWidth = GetParameterBySemantic<int>("RTWidth");
            this.RTHeight = GetParameterBySemantic<int>("RTHeight");
        }

        public void UpdateParameters(Renderer renderer)
        {
            if (WVP != null) WVP.Set(renderer.WorldViewProjection);
            if (World != null) World.Set(renderer.World);
            Size s = renderer.Device.CurrentRenderTargetSize; //old..
            // RTWidth and RTHeight receive the viewport's size, so a 400x300 viewport inside an
            // 800x600 target gives the shader 400 and 300.
            s = new Size(renderer.Device.Viewport.Width, renderer.Device.Viewport.Height);
            if (RTWidth != null) RTWidth.Set(s.Width);
            if (RTHeight != null) RTHeight.Set(s.Height);
            if (View != null) View.Set(renderer.View);
            if (Projection != null) Projection.Set(renderer.Projection);
        }

        /// <summary>
        /// currentTechnique must already be set by Load or SetTechnique. With NrPasses equal to 2,
        /// the action is called twice, each time between BeginPass and EndPass and with a new
        /// PassInfo.
        /// </summary>
        public virtual void Draw(Renderer renderer, Action<PassInfo> action)
        {
            Begin(renderer);
            for (int i = 0; i < currentTechnique.NrPasses; i++)
            {
                BeginPass(i);
                action(new PassInfo());
                EndPass();
            }
            End();

        }

        public void CommitChanges()
        {
            effect.CommitChanges();
        }

        public virtual void End()
        {
            effect.End();
        }



        
        /// <summary>
        /// Asking for the technique that is already current does nothing, so the effect's technique
        /// is not reassigned on every call.
        /// </summary>
        public void SetTechnique(string technique)
        {
            if (currentTechnique == null || currentTechnique.Name != technique) //do not reset!
            {
                TechniqueHandle handle = GetTechniqueHandle(technique);
                effect.Technique = handle.Handle;
                currentTechnique = handle;
            }

        }

        #endregion

        internal override void Load(MyDevice device)
        {
            
            // Runs the semantic lookups against effect, so effect must already hold the compiled
            // effect at this point.
            InitParameters();
            // The default technique is the first one in the effect. It goes into the handle cache,
            // so Dispose releases it.
            currentTechnique = GetTechniqueHandle(effect.GetTechniqueDescription(effect.GetTechnique(0)).Name);
            base.Load(device);


        }

        #region IDisposable Members
        /// <summary>
        /// The handles go first and the cache is cleared, so they are not disposed again. effect is
        /// set to null afterwards, so a second Dispose skips it.
        /// </summary>
        public override void Dispose()
        {
            foreach (TechniqueHandle th in techniqueHandleCache.Values)
            {
                if (th != null) th.Dispose();
            }
            techniqueHandleCache.Clear();
            base.Dispose();
            if (effect != null) effect.Dispose();
            effect = null;
        }
        #endregion


        /// <summary>
        /// The semantic locates the parameter, and the parameter is then created under its declared
        /// name; an effect without that semantic gives null rather than an exception.
        /// </summary>
        public ShaderParameter<DataType> GetParameterBySemantic<DataType>(string semantic) where DataType :struct{
            EffectHandle sh = effect.GetParameterBySemantic(null, semantic);
            if (sh == null) return null; //can be null if you choose not to use it!
            return CreateParameter<DataType>(effect.GetParameterDescription(sh).Name);
        }



        public void SetTexture(string texVariableName, DXTexture tex)
        {
            // The handle is disposed when the using block ends. An unknown variable name is
            // ignored, and a null tex clears the texture bound to that variable.
            using (EffectHandle b = effect.GetParameter(null, texVariableName))
            {
                if (b != null)
                {
                    if (tex == null) effect.SetTexture(b, null);
                    else effect.SetTexture(b, tex.Texture);
                }

            }
        }
    }

}
