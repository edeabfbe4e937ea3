using Nostalgia.Enumerations;
using Nostalgia.Objects.DebuggingObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Resources;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;

namespace Nostalgia.Objects.DrawableObjects
{
    /// <summary>
    /// Abstract class for a drawable object.
    /// </summary>
    public abstract class DrawableObject
    {
        #region Private and internal variables

        /// <summary>
        /// ObjectCollection this DrawableObject belongs to.
        /// </summary>
        private ObjectCollection.ObjectCollection objectCollection = null;
        /// <summary>
        /// Model matrix defining the object's orientation in space.
        /// </summary>
        protected Matrix4 modelMatrix = Matrix4.Identity;
        /// <summary>
        /// Drawing mode defining the object's rendering type.
        /// </summary>
        private DrawingMode drawingMode = DrawingMode.Filled;
        /// <summary>
        /// Debugging object showing the object's orientation in space.
        /// </summary>
        private OriginAxes originAxes = new OriginAxes(0.5f);
        /// <summary>
        /// Name of the drawable object.
        /// </summary>
        private string name = string.Empty;
        /// <summary>
        /// Object's origin position.
        /// </summary>
        private Vector4 origin = new Vector4(0, 0, 0, 1);

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the DrawableObject with its DrawingMode set to Filled.
        /// </summary>
        /// <param name="objectCollection">ObjectCollection this DrawableObject belongs to.</param>
        public DrawableObject(ObjectCollection.ObjectCollection objectCollection)
        {
            // Goes through the property so that a null collection throws at construction.
            this.ObjectCollection = objectCollection;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Drawing mode for defining the object rendering type.
        /// </summary>
        public DrawingMode DrawingMode
        {
            get
            {
                return this.drawingMode;
            }
            set
            {
                this.drawingMode = value;
            }
        }

        /// <summary>
        /// Name of the drawable object.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (value == null)
                {
                    this.name = string.Empty;
                }
                else
                {
                    this.name = value;
                }
            }
        }

        /// <summary>
        /// Coordinates of the object's origin position as a Vector4.
        /// </summary>
        public Vector4 Origin
        {
            get
            {
                return this.origin;
            }
            // Translation is written straight into the fourth row of the model matrix (M41..M43,
            // row-vector convention), leaving rotation and scale untouched. W is stored in origin
            // but not written to the matrix.
            set
            {
                this.origin = value;
                this.modelMatrix.M41 = value.X;
                this.modelMatrix.M42 = value.Y;
                this.modelMatrix.M43 = value.Z;
            }
        }

        /// <summary>
        /// Origin showing texture for debugging purposes.
        /// </summary>
        public OriginAxes OriginAxes
        {
            get
            {
                return this.originAxes;
            }
        }

        /// <summary>
        /// ObjectCollection this DrawableObject belongs to.
        /// </summary>
        public ObjectCollection.ObjectCollection ObjectCollection
        {
            get
            {
                return this.objectCollection;
            }
            set
            {
                if (value != null)
                {
                    this.objectCollection = value;
                }
                else
                {
                    // Throws on null so that the drawing helpers can always reach ActiveCamera
                    // through the collection.
                    throw new ApplicationException("The ObjectCollection of a DrawableObject must not be null.");
                }
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Call the origin axes draw function to draw the Debugging object.
        /// </summary>
        public void DrawOrigin()
        {
            Matrix4 m;
            // Model times view-projection in that order matches the row-vector convention: a
            // vertex is transformed by the model matrix first.
            Matrix4.Mult(ref this.modelMatrix, ref this.ObjectCollection.ActiveCamera.ViewProjectionMatrix, out m);
            this.OriginAxes.Draw(ref m);
        }

        /// <summary>
        /// Return model matrix.
        /// </summary>
        /// <returns>Model matrix of the object.</returns>
        public Matrix4 GetModelMatrix()
        {
            return this.modelMatrix;
        }

        /// <summary>
        /// Move the drawable object by a vector.
        /// </summary>
        /// <param name="direction">Direction to move by.</param>
        public void Move(Vector3 direction)
        {
            // Multiplying on the right applies the translation after the existing rotation and
            // scale, so the move is in world axes. Example: a model rotated 90° and moved by
            // (1,0,0) shifts by 1 along world X.
            Matrix4 temp = Matrix4.CreateTranslation(direction);

            Matrix4.Mult(ref this.modelMatrix, ref temp, out this.modelMatrix);

            // The origin follows the matrix translation, which moved by direction in world axes.
            this.origin.Xyz += direction;
        }

        /// <summary>
        /// Move the drawable object to a vector.
        /// </summary>
        /// <param name="destination">Destination to move to.</param>
        public void MoveTo(Vector4 destination)
        {
            // Only the difference from the stored origin is applied, so the result depends on
            // origin matching the matrix translation.
            Matrix4 temp = Matrix4.CreateTranslation((destination - this.origin).Xyz);

            Matrix4.Mult(ref this.modelMatrix, ref temp, out this.modelMatrix);

            this.origin = destination;
        }

        /// <summary>
        /// Rotate the drawable object by given angles.
        /// </summary>
        /// <param name="angles">Angles by which to rotate a vector around the axises.</param>
        public void Rotate(Vector3 angles)
        {
            // Rotations are applied X, then Y, then Z, each multiplied on the right about the
            // world axes, so the order changes the result and a moved object's origin turns about
            // the world origin with its matrix. Zero angles are skipped. Input is in degrees; for
            // example, 90 becomes about 1.5708 radians.
            if (angles.X != 0)
            {
                Matrix4 temp = Matrix4.CreateRotationX(angles.X * Convert.ToSingle(Math.PI / 180));

                Matrix4.Mult(ref this.modelMatrix, ref temp, out this.modelMatrix);
                this.origin = Vector4.Transform(this.origin, temp);
            }

            if (angles.Y != 0)
            {
                Matrix4 temp = Matrix4.CreateRotationY(angles.Y * Convert.ToSingle(Math.PI / 180));

                Matrix4.Mult(ref this.modelMatrix, ref temp, out this.modelMatrix);
                this.origin = Vector4.Transform(this.origin, temp);
            }

            if (angles.Z != 0)
            {
                Matrix4 temp = Matrix4.CreateRotationZ(angles.Z * Convert.ToSingle(Math.PI / 180));

                Matrix4.Mult(ref this.modelMatrix, ref temp, out this.modelMatrix);
                this.origin = Vector4.Transform(this.origin, temp);
            }
        }

        /// <summary>
        /// Scale the drawable object.
        /// </summary>
        /// <param name="factors">Scaling factors for each axes.</param>
        public void Scale(Vector3 factors)
        {
            // A right-hand multiply scales the translation too, so scaling after a move also
            // scales the object's distance from the world origin; the origin follows it.
            Matrix4 temp = Matrix4.Scale(factors);

            Matrix4.Mult(ref this.modelMatrix, ref temp, out this.modelMatrix);
            this.origin = Vector4.Transform(this.origin, temp);
        }

        /// <summary>
        /// Set the model matrix as a Matrix4.
        /// </summary>
        /// <param name="modelMatrix">New model matrix to use.</param>
        public void SetModelMatrix(Matrix4 modelMatrix)
        {
            // The stored origin is not updated from the new matrix.
            this.modelMatrix = modelMatrix;
        }

        /// <summary>
        /// Abstract function for drawing the object on the screen.
        /// </summary>
        /// <param name="frameCounter">Current number of the frame.</param>
        /// <param name="elapsedTime">Elapsed time since program start.</param>
        /// <param name="overrideShader">Possible shader to override default shader.</param>
        /// <param name="overrideMaterial">Possible material property to override to default material.</param>
        public abstract void Draw(long frameCounter, long elapsedTime, Shader overrideShader = null, Material overrideMaterial = null);

        /// <summary>
        /// Abstract function for drawing the object's bounding box.
        /// </summary>
        public abstract void DrawBoundingBox();

        /// <summary>
        /// Abstract function for loading the object.
        /// </summary>
        public abstract void Load();

        /// <summary>
        /// Abstract function for unloading the object.
        /// </summary>
        public abstract void Unload();

        /// <summary>
        /// Abstract function for updating the object.
        /// </summary>
        /// <param name="e">FrameEventArgs object defining the time elapsed since last update.</param>
        public abstract void Update(FrameEventArgs e);

        #endregion
    }
}
