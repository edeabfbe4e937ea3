/*
 * Renders one child under a world transform, a material and an effect. Render sets the renderer's
 * world matrix and material, then lets the effect run its passes and renders the child inside each
 * pass. When preTransformed is set, view and projection are replaced by identity for the call and
 * restored afterwards. The effect is never null; a missing one is replaced by a NullShader.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.Windows;

namespace SlimEngine
{
    /// <summary>
    /// A simple scene graph, for transforming and grouping IRenderables
    /// </summary>
    public class SceneObject : IRenderable,IDisposable
    {
        protected Matrix Transformation = Matrix.Identity;
        bool preTransformed;
        ComplexMaterial material; //here for convenience.
        IRenderable child;
        IEffectShader effect;
        
        public string Tag
        {
            get; set;
        }
        
        #region Constructors

        public SceneObject(IRenderable child, ComplexMaterial material, Matrix transformation)
            :this(child, material, transformation, false)
        {}
        public SceneObject(IRenderable child, ComplexMaterial material, Matrix transformation, bool preTransformed)
        {
            this.material = material;
            this.Transformation = transformation;
            this.child = child;
            this.preTransformed = preTransformed;
            this.Effect = new NullShader();

        }
        public SceneObject(IRenderable child, ComplexMaterial material)
            : this(child, material, Matrix.Identity, false)
        { }
        public SceneObject(IRenderable child)
            : this(child, ComplexMaterial.Null)
        { }


        #endregion

        #region IRenderable Members
        
        /// <summary>
        /// Renders with the current effect-shader!
        /// </summary>
        /// <param name="renderer"></param>
        public virtual void Render(Renderer renderer)
        {
            #region transform change, for screenspace stuff
            Matrix changedProjection = renderer.Projection;
            Matrix changedView = renderer.View;
            // Both matrices were saved above so they can be restored; with identity view and
            // projection, only the world matrix moves the child's vertices.
            if (preTransformed)
            {
                renderer.View = renderer.Projection = Matrix.Identity;
            }
            #endregion


            //set state here
            renderer.World = this.Transformation;
            // The world matrix and the material stay set after Render returns; only view and
            // projection are restored.
            renderer.SetMaterial(this.material);
            // The delegate runs once per pass, so the child renders while the effect has begun and
            // a pass is active.
            Effect.Draw(renderer, delegate(PassInfo p)
            {
                //the <this> shader is already active, because of the shaderDraw.
                child.Render(renderer);

            });
            
            #region Restore renderer view/projection if we changed it
            if (preTransformed)
            {
                renderer.View = changedView;
                renderer.Projection = changedProjection;

            }
            #endregion

        }

        #endregion

        public override string ToString()
        {
            // Returns null when Tag was never set.
            return Tag;
        }

        #region IDisposable Members

        public virtual void Dispose()
        {
        }

        #endregion

        #region rendering settings

        public ComplexMaterial Material
        {
            get { return material; }
            set { material = value; }
        }

        public IRenderable Child
        {
            get { return child; }
            set { child = value; }
        }

        public IEffectShader Effect
        {
            set { 
                if (value == null) effect = new NullShader();
                else effect = value;
            }
            get { return effect; }
        }

       
        public void SetTransformation(Matrix matrix)
        {
            Transformation = matrix;
        }
        #endregion

    }
}
