/*
 * A scene object for a full-screen quad. It is built with an identity transform and preTransformed
 * set, so its clip-space vertices are drawn unchanged. It records the target size it was built
 * for, which ToString prints as, for example, "800x600". Dispose disposes the child geometry as
 * well.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;


namespace SlimEngine
{
    public class ScreenQuad : SceneObject,IDisposable
    {
        internal System.Drawing.Size Size { get; set; }

        internal ScreenQuad(IRenderable quadGeometry, System.Drawing.Size size)
            : base(quadGeometry, ComplexMaterial.Null, Matrix.Identity, true)
        {
            Size = size;
        }
        public override string ToString()
        {
            return Size.Width + "x" + Size.Height;
        }
        public override void Dispose()
        {
            if (Child != null) Child.Dispose();  Child = null;
            base.Dispose();
        }
    }
}
