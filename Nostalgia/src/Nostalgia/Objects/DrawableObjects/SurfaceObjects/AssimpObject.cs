#region Using Directives

using Assimp;
using Nostalgia.Enumerations;
using Nostalgia.Objects.Animation;
using Nostalgia.Objects.DebuggingObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Resources;
using System;
using System.Collections.Generic;
using Nostalgia.Tools;
using Nostalgia.Windows;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using KeyEventArgs = OpenTK.Input.KeyboardKeyEventArgs;
using KeyPressEventArgs = OpenTK.KeyPressEventArgs;
using Matrix4 = OpenTK.Matrix4;
using MouseButtonEventArgs = OpenTK.Input.MouseButtonEventArgs;
using MouseMoveEventArgs = OpenTK.Input.MouseMoveEventArgs;
using MouseWheelEventArgs = OpenTK.Input.MouseWheelEventArgs;
using Vector2 = OpenTK.Vector2;
using Vector3 = OpenTK.Vector3;
using Vector4 = OpenTK.Vector4;
using CgNet;

#endregion



namespace Nostalgia.Objects.DrawableObjects.SurfaceObjects
{
    /// <summary>
    /// Turns every mesh of a model file into a drawable Mesh and, when the file has animations,
    /// keeps an Animator and one BoneAnimation per animation so the skinned meshes can be drawn
    /// node by node.
    /// </summary>
    public class AssimpObject : SurfaceObject
    {
        /// <summary>
        /// These flags shape everything the constructor reads: Triangulate is why faces are taken
        /// as three indices, and GenerateSmoothNormals is why the HasNormals check rarely drops a
        /// mesh.
        /// </summary>
        private static readonly aiPostProcessSteps PostProcessingFlags = aiPostProcessSteps.CalculateTangentSpace | // Calculate tangents and bitangents.
                                                                         aiPostProcessSteps.JoinIdenticalVertices | // Join vertices with the same values.
                                                                         aiPostProcessSteps.Triangulate | // Triangulate all faces.
                                                                         aiPostProcessSteps.GenerateSmoothNormals | // Generates missing normals as smooth normals.
                                                                         aiPostProcessSteps.LimitBoneWeights | // Limits the number of bones affecting a vertex.
                                                                         aiPostProcessSteps.ValidateDataStructure | // Validates the imported data structure.
                                                                         aiPostProcessSteps.ImproveCacheLocality | // Improves the cache locality.
                                                                         aiPostProcessSteps.RemoveRedundantMaterials | // Removes unused and duplicate materials.
                                                                         aiPostProcessSteps.SortByPrimitiveType | // Splits meshes by primitive type.
                                                                         aiPostProcessSteps.FindInvalidData | // Finds illegal structures.
                                                                         aiPostProcessSteps.GenerateUVCoords | // Converts non-UV mappings to texture coordinates.
                                                                         aiPostProcessSteps.TransformUVCoords | // Applies UV transformations.
                                                                         aiPostProcessSteps.FindInstances | // Finds duplicate meshes.
                                                                         aiPostProcessSteps.OptimizeMeshes; //  Reduce the number of meshes for better performance.

        // All animations of the model
        private readonly List<BoneAnimation> animations = new List<BoneAnimation>();

        // Current animation index
        private int animationIndex;

        // Scene mesh index of each entry in Meshes, which leaves out the meshes that fail the check
        private readonly List<int> sceneMeshIndices = new List<int>();

        // Animator for handling all the animations
        private Animator animator;

        // Current game frame
        private long frameCounter;

        // Total elapsed game time
        private long totalElapsedTime;

        // Assimp file for model
        aiScene scene;

        string filePath;

        /// <summary>
        /// Pass ccw as false to flip every vertex normal for models wound the other way; the face
        /// normals built below are not flipped.
        /// </summary>
        public AssimpObject(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, String filePath, bool ccw = true) : base(objectCollection)
        {
            this.filePath = filePath;

            var importer = new Importer();

            // ReadFile returns null on failure, which leaves Meshes empty and only shows an error
            // message; Load, Draw and Unload then have nothing to do.
            scene = importer.ReadFile(this.filePath, PostProcessingFlags);

            // Check if model file loaded
            if (scene != null)
            {
                // Iterate over all meshes in AssimpObject
                for (var meshIndex = 0; meshIndex < scene.NumMeshes; meshIndex++)
                {
                    // Meshes holds only the meshes that pass the check below, so its indices stop
                    // matching scene mesh indices once any mesh is skipped; sceneMeshIndices maps
                    // them back.
                    var mesh = scene.Meshes[meshIndex];
                    var newMesh = new Mesh(ObjectCollection);

                    // Assign some literals
                    newMesh.NumFaces = mesh.NumFaces;
                    newMesh.NumVertices = mesh.NumVertices;
                    newMesh.NumBones = mesh.NumBones;

                    // Verify all needed data is present
                    if (mesh.HasPositions() && mesh.HasNormals() && mesh.HasFaces())
                    {
                        // Register mesh data
                        Meshes.Add(newMesh);
                        sceneMeshIndices.Add(meshIndex);

                        // Initialize arrays
                        var vertices = new Vector4[newMesh.NumVertices];
                        var normals = new Vector3[newMesh.NumVertices];
                        var tangents = new Vector3[newMesh.NumVertices];
                        var colors = new Vector4[newMesh.NumVertices];
                        var texCoords = new Vector2[newMesh.NumVertices];
                        // Three indices per face, so a face with more than three indices keeps
                        // only its first three and a face with fewer leaves zeros here.
                        var indices = new uint[newMesh.NumFaces * 3];

                        // Only do this when the model has animations
                        var boneIndices = scene.HasAnimations() ? new Vector4[newMesh.NumVertices] : null;
                        var boneWeights = scene.HasAnimations() ? new Vector4[newMesh.NumVertices] : null;

                        var polygons = new Mesh.Polygon[newMesh.NumFaces];

                        // Iterate over all vertices in mesh
                        for (var vertexIndex = 0; vertexIndex < newMesh.NumVertices; vertexIndex++)
                        {
                            // Convert assimp vectors to OpenTK vectors
                            vertices[vertexIndex] = new Vector4(mesh.Vertices[vertexIndex].X, mesh.Vertices[vertexIndex].Y, mesh.Vertices[vertexIndex].Z, 1.0f);

                            if (ccw)
                            {
                                // With ccw set, the normal is copied as stored in the file.
                                normals[vertexIndex] = new Vector3(mesh.Normals[vertexIndex].X, mesh.Normals[vertexIndex].Y, mesh.Normals[vertexIndex].Z);
                            }
                            else
                            {
                                // Each component is negated, so an outward normal (0, 0, 1)
                                // becomes (0, 0, -1).
                                normals[vertexIndex] = new Vector3(-mesh.Normals[vertexIndex].X, -mesh.Normals[vertexIndex].Y, -mesh.Normals[vertexIndex].Z);
                            }

                            // Tangents stay zero vectors when the file gives none.
                            if (mesh.HasTangents())
                            {
                                tangents[vertexIndex] = new Vector3(mesh.Tangents[vertexIndex].X, mesh.Tangents[vertexIndex].Y, mesh.Tangents[vertexIndex].Z);
                            }

                            // Check if there are vertex colors
                            if (mesh.HasVertexColors(0) && mesh.Colors[0] != null)
                            {
                                colors[vertexIndex] = new Vector4(mesh.Colors[0].Colors[vertexIndex].R, mesh.Colors[0].Colors[vertexIndex].G, mesh.Colors[0].Colors[vertexIndex].B, mesh.Colors[0].Colors[vertexIndex].A);
                            }
                            else
                            {
                                // Vertices without colours in channel 0 get opaque mid grey.
                                colors[vertexIndex] = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
                            }

                            // Check if there are texture coordinates
                            if (mesh.TextureCoords != null && mesh.TextureCoords[0] != null && mesh.TextureCoords[0].UnconvertedVectors.Count >= vertexIndex + 1 && mesh.TextureCoords[0].UnconvertedVectors[vertexIndex] != null)
                            {
                                // V is flipped so a file coordinate of 0.25 becomes 0.75, matching
                                // OpenGL's bottom-left texture origin.
                                texCoords[vertexIndex] = new Vector2(mesh.TextureCoords[0].UnconvertedVectors[vertexIndex].X, 1.0f - mesh.TextureCoords[0].UnconvertedVectors[vertexIndex].Y);
                            }
                            else
                            {
                                // Missing coordinates map to the texel at the origin rather than
                                // leaving the entry unset.
                                texCoords[vertexIndex] = new Vector2(0.0f, 0.0f);
                            }
                        }

                        // Iterate over all faces of mesh
                        for (var faceIndex = 0; faceIndex < newMesh.NumFaces; faceIndex++)
                        {
                            // Check if triangulated
                            if (mesh.Faces[faceIndex].NumIndices >= 3)
                            {
                                // Faces with fewer than three indices are skipped, which leaves
                                // their polygon null and their three index slots zero.
                                indices[faceIndex * 3] = mesh.Faces[faceIndex].Indices[0];
                                indices[faceIndex * 3 + 1] = mesh.Faces[faceIndex].Indices[1];
                                indices[faceIndex * 3 + 2] = mesh.Faces[faceIndex].Indices[2];

                                // Create new polygon
                                polygons[faceIndex] = new Mesh.Polygon();
                                // Allocate memory
                                polygons[faceIndex].VertexIndices = new uint[3];
                                // Assign indices
                                polygons[faceIndex].VertexIndices[0] = indices[faceIndex * 3];
                                polygons[faceIndex].VertexIndices[1] = indices[faceIndex * 3 + 1];
                                polygons[faceIndex].VertexIndices[2] = indices[faceIndex * 3 + 2];
                                // Allocate memory
                                polygons[faceIndex].Vertices = new Vector4[3];
                                // Assign vertices
                                polygons[faceIndex].Vertices[0] = vertices[indices[faceIndex * 3]];
                                polygons[faceIndex].Vertices[1] = vertices[indices[faceIndex * 3 + 1]];
                                polygons[faceIndex].Vertices[2] = vertices[indices[faceIndex * 3 + 2]];

                                // Calculate face center
                                polygons[faceIndex].FaceCenter = (polygons[faceIndex].Vertices[0] + polygons[faceIndex].Vertices[1] + polygons[faceIndex].Vertices[2]) / 3.0f;

                                // Calculate normal
                                var edgeOne = vertices[indices[faceIndex * 3 + 1]] - vertices[indices[faceIndex * 3 + 2]];
                                // The cross product of (v1 - v2) and (v2 - v0) points the same way
                                // as (v1 - v0) x (v2 - v0), so counter-clockwise triangles get an
                                // outward normal.
                                var edgeTwo = vertices[indices[faceIndex * 3 + 2]] - vertices[indices[faceIndex * 3]];
                                var normal = Vector3.Cross(edgeOne.Xyz, edgeTwo.Xyz);
                                // A degenerate triangle has a zero cross product, which normalises
                                // to NaN components.
                                normal.Normalize();

                                polygons[faceIndex].FaceNormal = normal;
                            }
                        }

                        // Collects every bone influence per vertex before the four strongest slots
                        // are packed into vectors.
                        var tempWeights = new List<aiVertexWeight>[mesh.NumVertices];

                        // Initializes lists
                        for (var index = 0; index < newMesh.NumVertices; index++)
                        {
                            // Each vertex needs its own empty list so bones can append to it by
                            // vertex id.
                            tempWeights[index] = new List<aiVertexWeight>();
                        }

                        // Only when the model has animations
                        if (scene.HasAnimations())
                        {
                            // Iterate over all bones in mesh
                            for (var boneIndex = 0; boneIndex < mesh.NumBones; boneIndex++)
                            {
                                // Get bone reference and list of control points
                                var bone = mesh.Bones[boneIndex];
                                // Each weight names a vertex and how strongly this bone pulls on
                                // it; the bone's position in the mesh becomes its index for the
                                // shader.
                                var boneList = bone.Weights;

                                // Iterate over all control points
                                for (var weightIndex = 0; weightIndex < bone.NumWeights; weightIndex++)
                                {
                                    // Add bone ID and weight from control point
                                    tempWeights[boneList[weightIndex].VertexId].Add(new aiVertexWeight(Convert.ToUInt32(boneIndex), boneList[weightIndex].Weight));
                                }
                            }

                            // Iterate over all vertices again
                            for (var vertexIndex = 0; vertexIndex < newMesh.NumVertices; vertexIndex++)
                            {
                                // Vertices with no bones keep zero weights and bone index 0.
                                boneWeights[vertexIndex] = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
                                boneIndices[vertexIndex] = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);

                                // Iterate over the (maximum) 4 control points
                                if (mesh.HasBones())
                                {
                                    // Only the first four influences in bone order are kept, not
                                    // the four largest; LimitBoneWeights caps how many there are
                                    // to begin with.
                                    for (var index = 0; index < 4; index++)
                                    {
                                        if (index == 0 && tempWeights[vertexIndex].Count > 0)
                                        {
                                            boneIndices[vertexIndex].X = Convert.ToSingle(tempWeights[vertexIndex][index].VertexId);
                                            boneWeights[vertexIndex].X = tempWeights[vertexIndex][index].Weight;
                                        }
                                        else if (index == 1 && tempWeights[vertexIndex].Count > 1)
                                        {
                                            boneIndices[vertexIndex].Y = Convert.ToSingle(tempWeights[vertexIndex][index].VertexId);
                                            boneWeights[vertexIndex].Y = tempWeights[vertexIndex][index].Weight;
                                        }
                                        else if (index == 2 && tempWeights[vertexIndex].Count > 2)
                                        {
                                            boneIndices[vertexIndex].Z = Convert.ToSingle(tempWeights[vertexIndex][index].VertexId);
                                            boneWeights[vertexIndex].Z = tempWeights[vertexIndex][index].Weight;
                                        }
                                        else if (tempWeights[vertexIndex].Count > 3)
                                        {
                                            // This branch also catches index 0 to 2 when the
                                            // earlier slot was empty, but it only writes if more
                                            // than three weights exist, so it lands on the fourth
                                            // slot only at index 3.
                                            boneIndices[vertexIndex].W = Convert.ToSingle(tempWeights[vertexIndex][index].VertexId);
                                            boneWeights[vertexIndex].W = tempWeights[vertexIndex][index].Weight;
                                        }
                                    }
                                }
                            }
                        }

                        // Assign data to mesh
                        newMesh.Vertices = vertices;
                        newMesh.Normals = normals;
                        newMesh.Tangents = tangents;
                        newMesh.Colors = colors;
                        newMesh.TexCoords = texCoords;
                        newMesh.Indices = indices;
                        newMesh.Polygons = polygons;
                        newMesh.BoneIndices = boneIndices;
                        newMesh.BoneWeights = boneWeights;
                    }
                }

                // The Animator starts on animation 0, which matches animationIndex starting at 0.
                if (scene.HasAnimations())
                {
                    // Create animator instance and load first animation
                    animator = new Animator(scene, 0);

                    // Iterate all animations in model
                    for(var animationIndex = 0; animationIndex < scene.NumAnimations; animationIndex++)
                    {
                        // Get animation node
                        var aiAnimation = scene.Animations[animationIndex];
                        // Create newa animation object
                        var animation = new BoneAnimation(this)
                        {
                            AnimationIndex = animationIndex,
                            DurationInTicks = aiAnimation.Duration,
                            Name = aiAnimation.Name,
                            TicksPerSecond = aiAnimation.TicksPerSecond
                        };

                        // Add to list
                        animations.Add(animation);
                    }
                }
            }
            else
            {
                // The object stays constructed with no meshes, so the caller must not rely on a
                // loaded scene afterwards.
                MessageHandler.ErrorMessage("Error loading model file", "Error loading the file " + this.filePath + ".");
            }
        }

        /// <summary>
        /// One entry per animation in the file, in file order, so a list index can go straight to
        /// SetAnimation.
        /// </summary>
        public List<BoneAnimation> Animations
        {
            get
            {
                return animations;
            }
        }

        /// <summary>
        /// Draw the current game object.
        /// </summary>
        /// <param name="frameCounter">Specifies the current frame number.</param>
        /// <param name="elapsedTime">Specifies the total elapsed game time.</param>
        /// <param name="overrideShader">Specifies the optional shader to draw the game object with.</param>
        /// <param name="overrideMaterial">Specifies the optional material to draw the game object with.</param>
        public override void Draw(long frameCounter, long elapsedTime, Shader overrideShader = null, Material overrideMaterial = null)
        {
            // Time accumulates even while hidden, so an animation keeps its place in time when
            // shown again.
            totalElapsedTime += elapsedTime;

            if (DrawingMode == DrawingMode.Hidden)
            {
                return;
            }

            // Wireframe and filled mode are both set on both faces.
            if ((DrawingMode & DrawingMode.Wireframe) == DrawingMode.Wireframe)
            {
                // Draw object with wireframe
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            }
            else
            {
                // Draw filled object
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            }

            // Disable face culling
            if ((DrawingMode & DrawingMode.NoCulling) == DrawingMode.NoCulling)
            {
                // Culling is turned off only for this draw and re-enabled at the end of the
                // method.
                GL.Disable(EnableCap.CullFace);
            }

            // Check if model has animations
            if (animator != null && animationIndex != -1)
            {
                // Update animator only once per frame
                if (this.frameCounter != frameCounter)
                {
                    // Update global transforms
                    animator.UpdateAnimation(totalElapsedTime, animations[animationIndex].TicksPerSecond);
                }

                // Starts render at root node
                if (scene.RootNode != null)
                {
                    // Animated models draw through the node tree so each mesh gets the bone
                    // matrices of its node.
                    RenderNode(scene.RootNode);
                }
            }
            else
            {
                // Draw the mesh
                foreach (var mesh in Meshes)
                {
                    // Static models draw every loaded mesh with the model matrix and any override
                    // shader or material.
                    mesh.Draw(ref modelMatrix, overrideShader, overrideMaterial);
                }
            }

            // Check if normals are to be drawn
            if ((DrawingMode & DrawingMode.Normals) == DrawingMode.Normals)
            {
                DrawNormals();
            }

            // Check if origin is to be drawn
            if ((DrawingMode & DrawingMode.Origin) == DrawingMode.Origin)
            {
                DrawOrigin();
            }

            // Check if bounding box is to be drawn
            if ((DrawingMode & DrawingMode.BoundingBox) == DrawingMode.BoundingBox)
            {
                DrawBoundingBox();
            }

            // Enable face culling
            if ((DrawingMode & DrawingMode.NoCulling) == DrawingMode.NoCulling)
            {
                GL.Enable(EnableCap.CullFace);
            }

            // Remembering the frame lets a second draw in the same frame skip the animation
            // update.
            this.frameCounter = frameCounter;
        }

        /// <summary>
        /// Draws the bounding box of the mesh.
        /// </summary>
        public override void DrawBoundingBox()
        {
            // Combine model and camera matrices
            Matrix4 worldViewProjectionMatrix;
            // Every bounding box uses the same matrix, made from the model matrix and the active
            // camera's view-projection matrix.
            Matrix4.Mult(ref modelMatrix, ref ObjectCollection.ActiveCamera.ViewProjectionMatrix, out worldViewProjectionMatrix);

            foreach (var mesh in Meshes)
            {
                // Draw the bounding box based of the world view projection matrix
                mesh.BoundingBox.Draw(ref worldViewProjectionMatrix);
            }
        }

        /// <summary>
        /// Draws the normals from all polygons.
        /// </summary>
        public void DrawNormals()
        {
            // Combine model and camera matrices
            Matrix4 worldViewProjectionMatrix;
            // NormalArrows is filled in Load, so Load must run before normals are drawn.
            Matrix4.Mult(ref modelMatrix, ref ObjectCollection.ActiveCamera.ViewProjectionMatrix, out worldViewProjectionMatrix);

            foreach (var mesh in Meshes)
            {
                // Indexes by NumFaces, which matches the arrow array length set in Load.
                for (var faceIndex = 0; faceIndex < mesh.NumFaces; ++faceIndex)
                {
                    // Draw the arrows based of the world view projection matrix
                    mesh.NormalArrows[faceIndex].Draw(ref worldViewProjectionMatrix);
                }
            }
        }

        /// <summary>
        /// Loads the current game object.
        /// </summary>
        public override void Load()
        {
            // Check if animations exists; a file that failed to load has no scene and no meshes
            if (scene != null && scene.HasAnimations())
            {
                // Iterate over all meshes in AssimpObject
                foreach (var mesh in Meshes)
                {
                    // Load the mesh
                    mesh.Load();

                    // Check if model has polygon data
                    if (mesh.Polygons != null)
                    {
                        // Allocate memory
                        var arrows = new Arrow[mesh.NumFaces];

                        // Iterate over all faces in mesh
                        for (var index = 0; index < arrows.Length; index++)
                        {
                            // Create normal arrows
                            arrows[index] = new Arrow(mesh.Polygons[index].FaceCenter, mesh.Polygons[index].FaceNormal, 1.0f) { Color = new Vector4(1f, 0.6f, 0f, 1f) };
                        }

                        // Set normal arrows
                        mesh.NormalArrows = arrows;
                    }
                }
            }
            else
            {
                // Iterate over all meshes in AssimpObject
                foreach (var mesh in Meshes)
                {
                    // Load the mesh
                    mesh.Load();

                    // Check if model has polygon data
                    if (mesh.Polygons != null)
                    {
                        // Allocate memory
                        var arrows = new Arrow[mesh.NumFaces];

                        // Iterate over all faces in mesh
                        for (var index = 0; index < arrows.Length; index++)
                        {
                            // Create normal arrows
                            arrows[index] = new Arrow(mesh.Polygons[index].FaceCenter, mesh.Polygons[index].FaceNormal, 1.0f) { Color = new Vector4(1f, 0.6f, 0f, 1f) };
                        }

                        // Set normal arrows
                        mesh.NormalArrows = arrows;
                    }
                }
            }
        }

        /// <summary>
        /// Dynamically set animation
        /// </summary>
        /// <param name="animationIndex">Index to animation</param>
        public void SetAnimation(int animationIndex)
        {
            // Setting the current index again does nothing, so the animator is not reset.
            if (this.animationIndex == animationIndex)
            {
                return;
            }

            // An index out of range is ignored; -1 stops the animation and does not reach the
            // animator.
            if (animationIndex < -1 || animationIndex >= scene.NumAnimations)
            {
                return;
            }

            this.animationIndex = animationIndex;

            // Only valid indices reach the animator.
            if (this.animationIndex != -1)
            {
                animator.SetAnimationIndex(this.animationIndex);
            }
        }

        /// <summary>
        /// Unloads the current game object.
        /// </summary>
        public override void Unload()
        {
            // Delete file
            if (scene != null)
            {
                scene.Dispose();
            }

            // Iterate over all meshes
            foreach (var mesh in Meshes)
            {
                // Unload the mesh
                mesh.Unload();
            }
        }

        /// <summary>
        /// Updates the current game object.
        /// </summary>
        /// <param name="e">Specifies an optional frame event argument.</param>
        public override void Update(FrameEventArgs e)
        {
        }

        /// <summary>
        /// Recursively renders the model.
        /// </summary>
        /// <param name="node">Specifies first node to start render at.</param>
        /// <remarks><seealso cref="Animator.GetBoneMatrices"/> returned the sorted correctly array of transformation matrices.</remarks>
        private void RenderNode(aiNode node)
        {
            // Get meshes from scene
            var meshes = scene.Meshes;

            // Iterate over all meshes assigned to node
            for (var meshIndex = 0; meshIndex < node.NumMeshes; meshIndex++)
            {
                // Find corresponding index in node instead of scene root
                var nodeMeshes = node.Meshes;
                // Node mesh indices point into the scene mesh list, not into Meshes.
                var mesh = meshes[Convert.ToInt32(nodeMeshes[meshIndex])];

                // One matrix per bone, sent as an array to the shader uniform boneMatrices.
                var boneMatrices = new Matrix4[mesh.NumBones];

                 // Get all assigned bone matrices
                if (mesh.HasBones() && animator != null)
                {
                    // Get bone matrices for current mesh in node
                    var nodeBoneMatrices = animator.GetBoneMatrices(node, meshIndex);

                    // Check if right
                    if (nodeBoneMatrices.Count != mesh.NumBones)
                    {
                        // A mesh whose bone count does not match the animator's result is not
                        // drawn at all.
                        continue;
                    }

                    // Bones past Animator.MaximumBonesPerMesh keep identity-less zero matrices.
                    for (var index = 0; index < mesh.NumBones; index++)
                    {
                        // Check if smaller than constant definition
                        if (index < Animator.MaximumBonesPerMesh)
                        {
                            // Assign bone matrices for shader
                            boneMatrices[index] = nodeBoneMatrices[index];
                        }
                    }
                }

                // Now what's left is the drawing part

                // The node's scene mesh index is found in Meshes; a mesh skipped on loading has
                // nothing to draw.
                var drawMeshIndex = sceneMeshIndices.IndexOf(Convert.ToInt32(nodeMeshes[meshIndex]));
                if (drawMeshIndex == -1)
                {
                    continue;
                }

                var drawMesh = Meshes[drawMeshIndex];

                // Bind material
                drawMesh.Material.Shader.Bind();

                // Set uniforms
                drawMesh.Material.Shader.SetMatrixArray(ShaderType.VertexShader, "boneMatrices", 0, boneMatrices.Length, ref boneMatrices, Order.RowMajor);

                // Draw
                drawMesh.Draw(ref modelMatrix);

                // Unbind material
                drawMesh.Material.Shader.Unbind();
            }

            // Check for more children and loop through, starting from this node
            for (int index = 0; index < node.NumChildren; index++)
            {
                // Children are drawn depth-first, after the parent's own meshes.
                RenderNode(node.Children[index]);
            }
        }
    }
}
