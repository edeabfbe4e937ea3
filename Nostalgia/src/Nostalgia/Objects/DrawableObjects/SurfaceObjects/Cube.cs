using System;
using Nostalgia.Objects.DebuggingObjects;
using OpenTK;

namespace Nostalgia.Objects.DrawableObjects.SurfaceObjects
{
    /// <summary>
    /// Cube from -1 to 1 on every axis, four vertices per face so each face has its own normal and
    /// texture coordinates, wound counter-clockwise seen from outside. An animated cube turns about
    /// its own origin on every update.
    /// </summary>
    public class Cube : SurfaceObject
    {
        #region Private and internal variables

        private bool animate = true;

        #endregion

        #region Constructors

        public Cube(ObjectCollection.ObjectCollection objectCollection)
            : base(objectCollection)
        {
            // Normal, then the two face axes u and v with u x v = normal, so the corners
            // (-u-v, u-v, u+v, -u+v) run counter-clockwise seen from outside.
            Vector3[] faces = new Vector3[]
            {
                new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(0, 1, 0),
                new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 1, 0),
                new Vector3(0, 1, 0), new Vector3(1, 0, 0), new Vector3(0, 0, -1),
                new Vector3(0, -1, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1),
                new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(0, 1, 0),
                new Vector3(0, 0, -1), new Vector3(-1, 0, 0), new Vector3(0, 1, 0)
            };
            Vector2[] corners = new Vector2[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) };

            Vector4[] vertices = new Vector4[24];
            Vector3[] normals = new Vector3[24];
            Vector2[] texCoords = new Vector2[24];
            uint[] indices = new uint[36];

            for (int face = 0; face < 6; face++)
            {
                Vector3 normal = faces[face * 3];
                Vector3 u = faces[face * 3 + 1];
                Vector3 v = faces[face * 3 + 2];

                for (int corner = 0; corner < 4; corner++)
                {
                    vertices[face * 4 + corner] = new Vector4(normal + corners[corner].X * u + corners[corner].Y * v, 1.0f);
                    normals[face * 4 + corner] = normal;
                    texCoords[face * 4 + corner] = (corners[corner] + Vector2.One) * 0.5f;
                }

                // Two triangles sharing the diagonal from corner 0 to corner 2.
                uint first = Convert.ToUInt32(face * 4);
                indices[face * 6] = first;
                indices[face * 6 + 1] = first + 1;
                indices[face * 6 + 2] = first + 2;
                indices[face * 6 + 3] = first;
                indices[face * 6 + 4] = first + 2;
                indices[face * 6 + 5] = first + 3;
            }

            Mesh mesh = new Mesh(objectCollection);
            mesh.Vertices = vertices;
            mesh.Normals = normals;
            mesh.TexCoords = texCoords;
            mesh.Indices = indices;
            this.Mesh = mesh;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether Update turns the cube; on by default.
        /// </summary>
        public bool Animate
        {
            get { return this.animate; }
            set { this.animate = value; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Loads the mesh and builds one normal arrow per face for the Normals drawing mode; the
        /// mesh's material must be set first.
        /// </summary>
        public override void Load()
        {
            LoadMesh(this.Mesh);
        }

        public override void Unload()
        {
            this.Mesh.Unload();
        }

        /// <summary>
        /// Turns an animated cube by 60 degrees a second about the Y axis through its origin.
        /// </summary>
        public override void Update(FrameEventArgs e)
        {
            if (this.animate)
            {
                Vector4 origin = this.Origin;
                this.MoveTo(Vector4.Zero);
                this.Rotate(new Vector3(0.0f, Convert.ToSingle(e.Time * 60.0), 0.0f));
                this.MoveTo(origin);
            }
        }

        /// <summary>
        /// Loads a mesh and gives it one normal arrow per face, as AssimpObject does.
        /// </summary>
        internal static void LoadMesh(Mesh mesh)
        {
            mesh.Load();

            Arrow[] arrows = new Arrow[mesh.NumFaces];
            for (int index = 0; index < arrows.Length; index++)
            {
                arrows[index] = new Arrow(mesh.Polygons[index].FaceCenter, mesh.Polygons[index].FaceNormal, 1.0f) { Color = new Vector4(1f, 0.6f, 0f, 1f) };
            }
            mesh.NormalArrows = arrows;
        }

        #endregion
    }
}
