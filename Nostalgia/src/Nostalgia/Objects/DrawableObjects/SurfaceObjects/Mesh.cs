/*
 * Holds a triangle mesh's per-vertex data, uploads it to OpenGL and draws it with a material's
 * shader. Callers assign arrays through the properties, and assigning Vertices also refreshes the
 * vertex count and bounding box. Load then fills one GPU buffer per present array inside a vertex
 * array, attaches each to a shader input, and derives per-triangle polygons and per-vertex
 * tangents when none were supplied. Draw reuses those buffer handles each frame, binding shader,
 * material, light and camera before issuing the indexed draw. Unload deletes whatever Load
 * created, using -1 in each handle field to mean the object was never generated.
 */
using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Nostalgia.Enumerations;
using Nostalgia.Objects.DebuggingObjects;
using Nostalgia.Resources;
using Nostalgia.Tools;

namespace Nostalgia.Objects.DrawableObjects.SurfaceObjects
{
    /*
     * A triangle mesh
     */
    public class Mesh
    {
        /// <summary>
        /// Replaced with a box built from the new array each time Vertices is assigned.
        /// </summary>
        private BoundingBox boundingBox = new BoundingBox();
        /// <summary>
        /// Each handle stays -1 until Load generates it; Unload and the bone-animation test in Load
        /// both rely on -1 meaning absent.
        /// </summary>
        private int boneIndicesBuffer = -1, boneWeightsBuffer = -1, colorBuffer = -1, elementBuffer = -1, normalBuffer = -1, tangentBuffer = -1, texCoordBuffer = -1, vertexArray = -1, vertexBuffer = -1;
        private Arrow[] normalArrows;
        /// <summary>
        /// numVertices follows the Vertices setter; numFaces is overwritten by Load as the index
        /// count divided by three.
        /// </summary>
        private int numBones, numFaces, numVertices;
        private Material material;
        /// <summary>
        /// When still null at Load, this is filled with one entry per consecutive index triple.
        /// </summary>
        private Polygon[] polygons;
        private Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection;
        private uint[] indices;
        private Vector2[] texCoords;
        private Vector3[] normals, tangents;
        /// <summary>
        /// Every per-vertex array is indexed by the same vertex index, and Load sizes each upload
        /// by vertices.Length, so the other arrays need at least that many entries.
        /// </summary>
        private Vector4[] boneIndices, boneWeights, colors, vertices;
        /// <summary>
        /// Written by Draw only on the non-tessellated path and kept after the call, so subclasses
        /// can read the last matrix used.
        /// </summary>
        protected Matrix4 modelViewProjectionMatrix = Matrix4.Identity;

        /// <summary>
        /// The collection supplies the light binding and the active camera that Draw requires.
        /// </summary>
        public Mesh(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection)
        {
            this.objectCollection = objectCollection;
        }

        public Vector4[] BoneIndices
        {
            get { return boneIndices; }
            set { boneIndices = value; }
        }

        public Vector4[] BoneWeights
        {
            get { return boneWeights; }
            set { boneWeights = value; }
        }

        public BoundingBox BoundingBox
        {
            get { return boundingBox; }
        }

        public Vector4[] Colors
        {
            get { return colors; }
            set { colors = value; }
        }

        public uint[] Indices
        {
            get { return indices; }
            set
            {
                // The error is reported and the assignment below runs afterwards in either case.
                if(value == null)
                {
                    MessageHandler.ErrorMessage("Error setting the indices of a mesh", "The index list of a mesh must not be null.");
                }
                indices = value;
            }
        }

        public Material Material
        {
            get { return material; }
            set
            {
                if(value == null)
                {
                    MessageHandler.ErrorMessage("Error setting the material of a mesh", "The material of a mesh must not be set to null.");
                }
                material = value;
            }
        }

        public Arrow[] NormalArrows
        {
            get { return normalArrows; }
            set { normalArrows = value; }
        }

        public Vector3[] Normals
        {
            get { return normals; }
            set { normals = value; }
        }

        public int NumBones
        {
            get { return numBones; }
            set { numBones = value; }
        }

        public int NumFaces
        {
            get { return numFaces; }
            set { numFaces = value; }
        }

        public int NumVertices
        {
            get { return numVertices; }
            set { numVertices = value; }
        }

        public Nostalgia.Objects.ObjectCollection.ObjectCollection ObjectCollection
        {
            get { return objectCollection; }
            set { objectCollection = value; }
        }

        public Polygon[] Polygons
        {
            get { return polygons; }
            set
            {
                if(value == null)
                {
                    MessageHandler.ErrorMessage("Error setting the polygons of a mesh", "The polygon list of a mesh must not be set to null.");
                }
                polygons = value;
            }
        }

        public Vector3[] Tangents
        {
            get { return tangents; }
            set { tangents = value; }
        }

        public Vector2[] TexCoords
        {
            get { return texCoords; }
            set { texCoords = value; }
        }

        public Vector4[] Vertices
        {
            get { return vertices; }
            set
            {
                if(value == null)
                {
                    MessageHandler.ErrorMessage("Error setting the vertices of a mesh", "The vertex list of a mesh must not be null.");
                }
                vertices = value;
                // Deriving the count here keeps NumVertices in step with the array without a
                // separate call.
                numVertices = vertices.Length;
                // set the bounding box
                boundingBox = new BoundingBox(ref vertices);
            }
        }

        /// <summary>
        /// Override selection: a given overrideShader always wins; otherwise the shader comes from
        /// whichever material is used, which is overrideMaterial when given and the mesh's own
        /// material when not.
        /// </summary>
        public void Draw(ref Matrix4 modelMatrix, Shader overrideShader = null, Material overrideMaterial = null)
        {
            Material _material = overrideMaterial;
            Shader _shader = overrideShader;

            if(_material == null)
            {
                _material = material;

                if(_shader == null)
                {
                    _shader = _material.Shader;
                }
            }
            else if(_shader == null)
            {
                _shader = _material.Shader;
            }

            // With an unloaded shader or no active camera the call draws nothing and changes no GL
            // state.
            if(_shader.Loaded && objectCollection.ActiveCamera != null)
            {
                // The shader is bound first so the material, light and camera uniforms that follow
                // are set on it.
                _shader.Bind();
                _material.BindMaterial(_shader);
                objectCollection.BindLight(_shader, _material.LightingMode);
                objectCollection.ActiveCamera.BindCamera(_shader);

                // Basically, the inverted-transposed model matrix can be a "Model3x3Matrix" using a Matrix3 but to minimize the amount of
                // matrices uploaded to the GPU a inverted-transposed model matrix is used as a 4x4 Matrix where the last component is zero in
                // order to make the matrix multiplication possible.
                Matrix4 invertedTransposedModelMatrix = modelMatrix;
                // Transposing and then inverting gives the same result as inverting and then
                // transposing. Normals need this matrix so non-uniform scaling keeps them
                // perpendicular: a model scale of (2,1,1) becomes an x factor of 0.5 here.
                invertedTransposedModelMatrix.Transpose();
                invertedTransposedModelMatrix.Invert();
                _shader.SetMatrix(ShaderType.VertexShader, "inverseTransposedModelMatrix", ref invertedTransposedModelMatrix, true);
                _shader.SetMatrix(ShaderType.VertexShader, "modelMatrix", ref modelMatrix, true);

                // Binding the element buffer again after the vertex array matters because Load
                // detaches it from the vertex array state before unbinding.
                GL.BindVertexArray(vertexArray);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, elementBuffer);
                if(_shader.UsesTessellation)
                {
                    // Here only the view-projection matrix goes to the tessellation evaluation
                    // stage and no combined model-view-projection is computed.
                    objectCollection.ActiveCamera.BindViewProjectionMatrix(ShaderType.TessEvaluationShader, _shader, "viewProjectionMatrix");
                    _shader.Unbind();
                    _shader.Bind();
                    // The patch size comes from the material and sets how many consecutive indices
                    // form one patch, so indices.Length should be a multiple of it.
                    GL.PatchParameter(PatchParameterInt.PatchVertices, _material.TessellationPatchSize);
                    GL.DrawElements(BeginMode.Patches, indices.Length, DrawElementsType.UnsignedInt, IntPtr.Zero);
                }
                else
                {
                    // With OpenTK's row-vector convention the model transform is applied first,
                    // then view-projection.
                    Matrix4.Mult(ref modelMatrix, ref objectCollection.ActiveCamera.ViewProjectionMatrix, out modelViewProjectionMatrix);
                    _shader.SetMatrix(ShaderType.VertexShader, "modelViewProjectionMatrix", ref modelViewProjectionMatrix, true);
                    _shader.Unbind();
                    _shader.Bind();
                    GL.DrawElements(BeginMode.Triangles, indices.Length, DrawElementsType.UnsignedInt, IntPtr.Zero);
                }

                // Clearing the element binding while the vertex array is still bound also detaches
                // it from that array, matching how Load leaves it.
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
                GL.BindVertexArray(0);

                // Unbinding the shader and material leaves later draws free of this mesh's state.
                _shader.Unbind();
                _material.Unbind();
            }
        }

        /// <summary>
        /// All GPU work depends on a material being present; without one nothing is uploaded and no
        /// polygons or tangents are built.
        /// </summary>
        public void Load()
        {
            if(material != null)
            {
                // Load the materials textures and bind them to the corresponding shader variables.
                material.Load();
                // A color map takes unit 2 ahead of a color cube, so a cube is bound only when no
                // map exists; normal, specular and height maps use units 3, 4 and 5.
                if(material.ColorMap != null)
                {
                    material.ColorMap.TextureBindIndex = TextureUnit.Texture2;
                }
                else if(material.ColorCube != null)
                {
                    material.ColorCube.TextureBindIndex = TextureUnit.Texture2;
                }
                if(material.NormalMap != null)
                {
                    material.NormalMap.TextureBindIndex = TextureUnit.Texture3;
                }
                if(material.SpecularMap != null)
                {
                    material.SpecularMap.TextureBindIndex = TextureUnit.Texture4;
                }
                if(material.HeightMap != null)
                {
                    material.HeightMap.TextureBindIndex = TextureUnit.Texture5;
                }

                // generate the vertex array
                GL.GenVertexArrays(1, out vertexArray);
                // The vertex array stays bound for the whole upload so each buffer and attribute
                // setup below is recorded in it.
                GL.BindVertexArray(vertexArray);

                // generate vertex position buffer object
                if(vertices != null)
                {
                    GL.GenBuffers(1, out vertexBuffer);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, vertexBuffer);
                    // Sixteen bytes per Vector4, so 100 vertices occupy 1600 bytes.
                    GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * Vector4.SizeInBytes), vertices, BufferUsageHint.StaticDraw);
                    // Each attribute hookup comes directly after its buffer is bound and filled,
                    // tying that shader input to that buffer.
                    material.Shader.SetPointer4f(ShaderType.VertexShader, "inPosition", true);
                }
                else
                {
                    MessageHandler.ErrorMessage("Error binding the vertices of a mesh", "The vertex list of the mesh is missing.");
                }

                // generate vertex normal buffer object
                if(normals != null)
                {
                    GL.GenBuffers(1, out normalBuffer);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, normalBuffer);
                    // Sized by the vertex count at twelve bytes per Vector3, e.g. 100 vertices
                    // need 1200 bytes of normals.
                    GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * Vector3.SizeInBytes), normals, BufferUsageHint.StaticDraw);
                    material.Shader.SetPointer3f(ShaderType.VertexShader, "inNormal", true);
                }

                // generate vertex color buffer object
                if(colors != null)
                {
                    GL.GenBuffers(1, out colorBuffer);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, colorBuffer);
                    GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * Vector4.SizeInBytes), colors, BufferUsageHint.StaticDraw);
                    material.Shader.SetPointer4f(ShaderType.VertexShader, "inColor", true);
                }

                // generate vertex texture coordinate buffer object
                if(texCoords != null)
                {
                    GL.GenBuffers(1, out texCoordBuffer);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, texCoordBuffer);
                    // Texture coordinates take eight bytes per vertex, so 100 vertices use 800
                    // bytes.
                    GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * Vector2.SizeInBytes), texCoords, BufferUsageHint.StaticDraw);
                    material.Shader.SetPointer2f(ShaderType.VertexShader, "inTexCoord", true);
                }

                // generate vertex bone weights buffer object
                if(boneWeights != null)
                {
                    GL.GenBuffers(1, out boneWeightsBuffer);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, boneWeightsBuffer);
                    GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * Vector4.SizeInBytes), boneWeights, BufferUsageHint.StaticDraw);
                    material.Shader.SetPointer4f(ShaderType.VertexShader, "inBoneWeights", true);
                }

                // generate vertex bone indices buffer object
                if(boneIndices != null)
                {
                    GL.GenBuffers(1, out boneIndicesBuffer);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, boneIndicesBuffer);
                    GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * Vector4.SizeInBytes), boneIndices, BufferUsageHint.StaticDraw);
                    material.Shader.SetPointer4f(ShaderType.VertexShader, "inBoneIndices", true);
                }

                // animation type: bone
                if((boneWeights != null) && (boneIndices != null) && (boneWeightsBuffer != -1) && (boneIndicesBuffer != -1))
                {
                    material.Shader.Set(ShaderType.VertexShader, "animationType", Convert.ToInt32(AnimationType.Bone), true);
                }
                else // animation type: static
                {
                    material.Shader.Set(ShaderType.VertexShader, "animationType", Convert.ToInt32(AnimationType.Static), true);
                }

                // generate buffer for vertex indices
                GL.GenBuffers(1, out elementBuffer);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, elementBuffer);
                // Four bytes per uint index, so 36 indices take 144 bytes; unlike the vertex
                // arrays, this upload has no null check on its array.
                GL.BufferData(BufferTarget.ElementArrayBuffer, (IntPtr)(4 * indices.Length), indices, BufferUsageHint.StaticDraw);
                // Integer division: 36 indices give 12 faces, and 37 would still give 12, leaving
                // the spare index out of the polygons.
                numFaces = Indices.Length / 3;

                // generate polygon buffer for vertex indices
                if(polygons == null)
                {
                    // Supplied polygons are kept as they are and only a missing list is rebuilt
                    // here.
                    polygons = new Polygon[numFaces];
                    for(int i = 0; i < numFaces; i++)
                    {
                        Polygon polygon = new Polygon();
                        polygon.VertexIndices = new uint[]{indices[i * 3], indices[i * 3 + 1], indices[i * 3 + 2]};
                        polygon.Vertices = new Vector4[]{vertices[indices[i * 3]], vertices[indices[i * 3 + 1]], vertices[indices[i * 3 + 2]]};
                        // The center averages all four components, so vertices with w of 1 give a
                        // center with w of 1.
                        polygon.FaceCenter = (polygon.Vertices[0] + polygon.Vertices[1] + polygon.Vertices[2])/3.0f;
                        Vector4 vec0 = vertices[indices[i * 3 + 1]] - vertices[indices[i * 3 + 2]];
                        Vector4 vec1 = vertices[indices[i * 3 + 2]] - vertices[indices[i * 3]];
                        // For v0=(0,0,0), v1=(1,0,0), v2=(0,1,0): vec0=(1,-1,0), vec1=(0,1,0), and
                        // the cross product is (0,0,1), facing the viewer for counter-clockwise
                        // winding. A degenerate triangle gives a zero vector, and normalizing it
                        // produces non-finite components.
                        Vector3 normal = Vector3.Cross(vec0.Xyz, vec1.Xyz);
                        normal.Normalize();
                        polygon.FaceNormal = normal;
                        polygons[i] = polygon;
                    }
                }

                // calculate the tangents if necessary
                if(tangents == null && texCoords != null && normals != null)
                {
                    // tan1 sums each vertex's u direction and tan2 its v direction across all
                    // triangles that share the vertex.
                    Vector3[] tan1 = new Vector3[vertices.Length];
                    Vector3[] tan2 = new Vector3[vertices.Length];
                    for(int i = 0; i < tan1.Length; i++)
                    {
                        tan1[i] = new Vector3(0.0f, 0.0f, 0.0f);
                        tan2[i] = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    Vector3 edge1;
                    Vector3 edge2;
                    Vector2 duv1;
                    Vector2 duv2;
                    float r;
                    foreach(Polygon polygon in polygons)
                    {
                        edge1 = (polygon.Vertices[1] - polygon.Vertices[0]).Xyz;
                        edge2 = (polygon.Vertices[2] - polygon.Vertices[0]).Xyz;
                        duv1 = texCoords[polygon.VertexIndices[1]] - texCoords[polygon.VertexIndices[0]];
                        duv2 = texCoords[polygon.VertexIndices[2]] - texCoords[polygon.VertexIndices[0]];
                        // r is the inverse of the UV-delta determinant. With duv1=(1,0) and
                        // duv2=(0,1), r=1, sdir equals edge1 and tdir equals edge2. Collinear UVs
                        // make the determinant zero and r infinite.
                        r = 1.0f / (duv1.X * duv2.Y - duv2.X * duv1.Y);
                        Vector3 sdir = new Vector3((duv2.Y * edge1.X - duv1.Y * edge2.X) * r, (duv2.Y * edge1.Y - duv1.Y * edge2.Y) * r, (duv2.Y * edge1.Z - duv1.Y * edge2.Z) * r);
                        Vector3 tdir = new Vector3((duv1.X * edge2.X - duv2.X * edge1.X) * r, (duv1.X * edge2.Y - duv2.X * edge1.Y) * r, (duv1.X * edge2.Z - duv2.X * edge1.Z) * r);
                        // Adding rather than assigning lets a shared vertex average the directions
                        // of all its faces, weighted by each face's unnormalized result.
                        tan1[polygon.VertexIndices[0]] += sdir;
                        tan1[polygon.VertexIndices[1]] += sdir;
                        tan1[polygon.VertexIndices[2]] += sdir;
                        tan2[polygon.VertexIndices[0]] += tdir;
                        tan2[polygon.VertexIndices[1]] += tdir;
                        tan2[polygon.VertexIndices[2]] += tdir;
                    }
                    for(int i = 0; i < tan1.Length; i++)
                    {
                        Vector3 normal = normals[i];
                        normal.Normalize();
                        Vector3 tangent = tan1[i];
                        Vector3 bitangent = tan2[i];
                        // Gram-Schmidt orthogonalize
                        Vector3 orthogonalizedTangent = Vector3.Normalize(tangent - normal * Vector3.Dot(normal, tangent));
                        // Calculate handedness
                        if(Vector3.Dot(Vector3.Cross(normal, tangent), bitangent) < 0.0f)
                        {
                            tan1[i] = orthogonalizedTangent / -1.0f;
                        }
                        else
                        {
                            tan1[i] = orthogonalizedTangent;
                        }
                    }
                    // The accumulator array becomes the tangent array, so later calls to Load skip
                    // this computation.
                    tangents = tan1;
                }
                
                // Tangents are uploaded whether they were supplied by the caller or derived above.
                if(tangents != null)
                {
                    GL.GenBuffers(1, out tangentBuffer);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, tangentBuffer);
                    GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(vertices.Length * Vector3.SizeInBytes), tangents, BufferUsageHint.StaticDraw);
                    material.Shader.SetPointer3f(ShaderType.VertexShader, "inTangent", true);
                }

                // Unbind buffers
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
                GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
                GL.BindVertexArray(0);
            }
        }

        /// <summary>
        /// Releases the material first, then deletes only the GL objects whose handles differ from
        /// -1.
        /// </summary>
        public void Unload()
        {
            if(material != null)
            {
                material.Unload();
            }
            // unbind all OpenGL buffers
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            if(elementBuffer != -1) GL.DeleteBuffers(1, ref elementBuffer);
            if(vertexBuffer != -1) GL.DeleteBuffers(1, ref vertexBuffer);
            if(normalBuffer != -1) GL.DeleteBuffers(1, ref normalBuffer);
            if(tangentBuffer != -1) GL.DeleteBuffers(1, ref tangentBuffer);
            if(texCoordBuffer != -1) GL.DeleteBuffers(1, ref texCoordBuffer);
            if(colorBuffer != -1) GL.DeleteBuffers(1, ref colorBuffer);
            if(boneWeightsBuffer != -1) GL.DeleteBuffers(1, ref boneWeightsBuffer);
            if(boneIndicesBuffer != -1) GL.DeleteBuffers(1, ref boneIndicesBuffer);
            if(vertexArray != -1) GL.DeleteVertexArrays(1, ref vertexArray);
        }

        /// <summary>
        /// A per-triangle record built by Load or supplied by callers. Being a struct, copies share
        /// the same index and vertex arrays. Vertices holds the positions that were current when
        /// Load ran.
        /// </summary>
        public struct Polygon
        {
            private uint[] vertexIndices;
            private Vector3 faceNormal;
            private Vector4 faceCenter;
            private Vector4[] vertices;

            public Vector4 FaceCenter
            {
                get { return faceCenter; }
                set { faceCenter = value; }
            }

            public Vector3 FaceNormal
            {
                get { return faceNormal; }
                set { faceNormal = value; }
            }

            public uint[] VertexIndices
            {
                get { return vertexIndices; }
                set { vertexIndices = value; }
            }

            public Vector4[] Vertices
            {
                get { return vertices; }
                set { vertices = value; }
            }
        }
    }
}
