using Nostalgia.Enumerations;
using Nostalgia.Resources;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Collections.Generic;

namespace Nostalgia.Objects.DrawableObjects.SurfaceObjects
{
    /// <summary>
    /// Drawable made of meshes. Drawing and the debug overlays use only the first mesh.
    /// </summary>
    public abstract class SurfaceObject : DrawableObject
    {
        #region Private and internal variables

        /// <summary>
        /// Mesh data containing the object vertices with data attributes.
        /// </summary>
        private List<Mesh> meshes = new List<Mesh>();

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the collection to the base, which throws on null.
        /// </summary>
        public SurfaceObject(ObjectCollection.ObjectCollection objectCollection)
            : base(objectCollection)
        {

        }

        #endregion

        #region Properties

        public List<Mesh> Meshes
        {
            get
            {
                return meshes;
            }
            set
            {
                meshes = value;
            }
        }

        /// <summary>
        /// Access the mesh.
        /// </summary>
        public Mesh Mesh
        {
            get
            {
                // Throws when the list is empty instead of returning null.
                return meshes[0];
            }
            set
            {
                // Setting appends rather than replacing, so the getter keeps returning the first
                // mesh ever added.
                meshes.Add(value);
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Draw the object's bounding box.
        /// </summary>
        public override void DrawBoundingBox()
        {
            Matrix4 m;

            Matrix4.Mult(ref this.modelMatrix, ref this.ObjectCollection.ActiveCamera.ViewProjectionMatrix, out m);

            this.Mesh.BoundingBox.Draw(ref m);
        }

        /// <summary>
        /// Draw the object's normals.
        /// </summary>
        public void DrawNormals()
        {
            Matrix4 m;

            Matrix4.Mult(ref this.modelMatrix, ref this.ObjectCollection.ActiveCamera.ViewProjectionMatrix, out m);

            // Expects one normal arrow per face.
            for (int i = 0; i < this.Mesh.NumFaces; i++)
            {
                this.Mesh.NormalArrows[i].Draw(ref m);
            }
        }

        /// <summary>
        /// Call the mesh draw function and take into account the drawing mode.
        /// </summary>
        /// <param name="frameCounter">Current number of the frame.</param>
        /// <param name="elapsedTime">Elapsed time since program start.</param>
        /// <param name="overrideShader">Possible shader to override default shader.</param>
        /// <param name="overrideMaterial">Possible material to override to default material.</param>
        public override void Draw(long frameCounter = 0, long elapsedTime = 0, Shader overrideShader = null, Material overrideMaterial = null)
        {
            // Disabled skips every GL state change, including the culling toggle.
            if (this.DrawingMode == DrawingMode.Disabled)
            {
                return;
            }
            
            // Wireframe or Filled mode
            if ((this.DrawingMode & DrawingMode.Wireframe) == DrawingMode.Wireframe)
            {
                // Both faces, as in the Filled branch: a core profile takes no other face value.
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            }
            else
            {
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            }

            // On top of NoCulling
            if ((this.DrawingMode & DrawingMode.NoCulling) == DrawingMode.NoCulling)
            {
                // Culling is restored at the end of Draw. If Mesh.Draw throws, it stays disabled.
                GL.Disable(EnableCap.CullFace);
            }

            // The Mesh getter throws on an empty list before this check, so this only catches a
            // null entry in the list.
            if (this.Mesh != null)
            {
                this.Mesh.Draw(ref modelMatrix, overrideShader, overrideMaterial);

                // Draw debugging objects
                if ((this.DrawingMode & DrawingMode.Normals) == DrawingMode.Normals)
                {
                    DrawNormals();
                }

                if ((this.DrawingMode & DrawingMode.Origin) == DrawingMode.Origin)
                {
                    DrawOrigin();
                }

                if ((this.DrawingMode & DrawingMode.BoundingBox) == DrawingMode.BoundingBox)
                {
                    DrawBoundingBox();
                }
            }

            // On top of NoCulling
            if ((this.DrawingMode & DrawingMode.NoCulling) == DrawingMode.NoCulling)
            {
                GL.Enable(EnableCap.CullFace);
            }
        }

        #endregion
    }
}
