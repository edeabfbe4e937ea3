/*
 * Renders the DrawObjectNode entries in Objects, in list order, into the effect's framebuffer.
 * Draw can temporarily swap the collection's active camera for renderingCamera, and in
 * shadow-mapping mode it culls front faces and applies a polygon offset. Each node is drawn
 * between BindFramebuffer and UnbindFramebuffer, after which culling, offset and camera are reset.
 * Finally, mipmaps are regenerated for a mipmapped, non-multisampled target. Load loads the
 * framebuffer, Resize resizes it when one is present, and Unload and Update do nothing.
 */
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Nostalgia.Objects.SceneObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Resources;
using Nostalgia.Enumerations;

namespace Nostalgia.Effects.SurfaceEffects
{
    public class OpaqueSurfaceEffect : Effect
    {
        #region Fields
        bool shadowMappingMode;
        Camera renderingCamera;
        /// <summary>
        /// The list is handed out by reference through Objects, so callers fill it directly; an
        /// empty list still binds and unbinds the framebuffer.
        /// </summary>
        List<DrawObjectNode> objects = new List<DrawObjectNode>();

        public List<DrawObjectNode> Objects
        {
            get { return objects; }
        }
        public bool ShadowMappingMode
        {
            get { return shadowMappingMode; }
            set { shadowMappingMode = value; }
        }
        #endregion

        #region Constructor
        public OpaqueSurfaceEffect(ObjectCollection objectCollection, bool fullscreenEffect,
            FramebufferBehavior framebufferBehavior, Framebuffer framebuffer,
            bool shadowMappingMode = false, Camera renderingCamera = null)
            : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer)
        {
            this.renderingCamera = renderingCamera;
            this.shadowMappingMode = shadowMappingMode;
        }
        #endregion

        #region Public Methods
        public override void Draw(long frameCounter = 0, long elapsedTime = 0)
        {
            // Saved before any swap so the caller's camera can be put back after drawing; it is
            // only reassigned when renderingCamera is set.
            Camera originalCamera = objectCollection.ActiveCamera;
            if (renderingCamera != null)
            {
                objectCollection.ActiveCamera = renderingCamera;
            }
            if (shadowMappingMode)
            {
                // Offsets written depth and records back faces, so later depth comparisons
                // against this map are less prone to self-shadowing.
                GL.CullFace(CullFaceMode.Front);
                GL.Enable(EnableCap.PolygonOffsetFill);
                // Under the OpenGL depth-offset rule, 1.1 scales with the polygon's depth slope
                // and 4.0 adds four minimal resolvable depth units.
                GL.PolygonOffset(1.1f, 4.0f);
            }

            BindFramebuffer();
            {
                foreach (DrawObjectNode node in objects)
                {
                    // Each node may draw with its own shader and material in place of the object's
                    // usual ones.
                    node.SurfaceObject.Draw(frameCounter, elapsedTime, node.OverrideShader, node.OverrideMaterial);
                }
            }
            UnbindFramebuffer();

            if (shadowMappingMode)
            {
                // Culling is set back to back faces and the offset is turned off, so effects drawn
                // afterwards do not inherit the shadow-pass state.
                GL.CullFace(CullFaceMode.Back);
                GL.Disable(EnableCap.PolygonOffsetFill);
            }

            if (renderingCamera != null)
            {
                objectCollection.ActiveCamera = originalCamera;
            }

            // Multisample textures have no mip levels in OpenGL, so a framebuffer with
            // Multisampling 4 skips this step even when Mipmaps is true.
            if (Framebuffer.Mipmaps && Framebuffer.Multisampling == 0)
            {
                if (Framebuffer.ColorTexture != null)
                {
                    Framebuffer.ColorTexture.GenerateMipmaps();
                }
                if (Framebuffer.DepthTexture != null)
                {
                    Framebuffer.DepthTexture.GenerateMipmaps();
                }
            }
        }
        public override void Load()
        {
            Framebuffer.Load();
        }
        public override void Resize(int width, int height)
        {
            if (framebuffer != null)
            {
                framebuffer.Resize(width, height);
            }
        }
        public override void Unload()
        {
        }
        public override void Update(FrameEventArgs e)
        {
        }
        #endregion
    }
}
