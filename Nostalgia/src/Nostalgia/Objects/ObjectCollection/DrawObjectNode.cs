/*
 * Pairs a surface object with an optional material and shader override, all three fixed at
 * construction and exposed through getters only.
 */
namespace Nostalgia.Objects.ObjectCollection
{
    public class DrawObjectNode
    {
        private readonly Resources.Material overrideMaterial;
        public Resources.Material OverrideMaterial
        {
            get { return overrideMaterial; }
        }
        private readonly Resources.Shader overrideShader;
        public Resources.Shader OverrideShader
        {
            get { return overrideShader; }
        }
        private readonly DrawableObjects.SurfaceObjects.SurfaceObject surfaceObject;
        public DrawableObjects.SurfaceObjects.SurfaceObject SurfaceObject
        {
            get { return surfaceObject; }
        }
        /// <summary>
        /// Omitted material or shader arguments leave the matching override null; surfaceObject is
        /// stored as given, without a null check.
        /// </summary>
        public DrawObjectNode(DrawableObjects.SurfaceObjects.SurfaceObject surfaceObject, Resources.Material material = null, Resources.Shader shader = null)
        {
            this.surfaceObject = surfaceObject;
            overrideMaterial = material;
            overrideShader = shader;
        }
    }
}
