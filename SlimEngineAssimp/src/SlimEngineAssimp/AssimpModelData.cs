/*
 * Holds a loaded model as its filename plus a node tree of mesh data, and answers material, mesh
 * and texture-path queries for rendering. GetAllMeshes and GetAllMaterials look only at the meshes
 * of the root's direct children. CombineWithAtlas builds a new model from a one-level tree. Meshes
 * whose texture is found among the atlas entries get their texture coordinates remapped into the
 * atlas and are merged into a single mesh. Other meshes stay as separate nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using SlimEngine;
using SlimEngine.Vertex_Formats;
using SlimDX;

namespace SlimEngineAssimp
{
	public class AssimpModelData
	{
		internal readonly AssimpNode RootNode;

		public readonly string filename;

		internal AssimpModelData(string filename, AssimpNode rootNode)
		{
			this.filename = filename;
			this.RootNode = rootNode;
		}

		/// <summary>
		/// Always ends with a directory separator so that relative texture names can be combined with it.
		/// </summary>
		internal string Directory
		{
			get
			{
				return Path.GetDirectoryName(filename) + Path.DirectorySeparatorChar;
			}
		}

		public override string ToString()
		{
			return filename;
		}

        // Warning: This may not work with animations!
        private void CalculateBounds(aiNode piNode, ref Vector3 min, ref Vector3 max, Matrix piMatrix, Vector3[] meshBoundsMin, Vector3[] meshBoundsMax)
        {

            // Accumulates into min and max each referenced mesh's stored min and max corners,
            // transformed by this node's matrix times its parent's. It then recurses into the
            // children with that combined matrix.
            Matrix m = AssimpUtility.ToMatrix(piNode.mTransformation);
            Matrix m2 = m * piMatrix;

            var meshes = piNode.mMeshes;
            for (int n = meshes.Count, i = 0; i < n; i++)
            {
                var meshId = meshes[i];
                Vector3 tmp = Vector3.TransformCoordinate(meshBoundsMin[(int)meshId], m2);

                min.X = Math.Min(min.X, tmp.X);
                min.Y = Math.Min(min.Y, tmp.Y);
                min.Z = Math.Min(min.Z, tmp.Z);

                tmp = Vector3.TransformCoordinate(meshBoundsMax[(int)meshId], m2);
                max.X = Math.Max(max.X, tmp.X);
                max.Y = Math.Max(max.Y, tmp.Y);
                max.Z = Math.Max(max.Z, tmp.Z);
            }

            var children = piNode.mChildren;
            for (int n = children.Count, i = 0; i < n; i++)
            {
                CalculateBounds(children[i], ref min, ref max, m2, meshBoundsMin, meshBoundsMax);
            }

        }

		/// <summary>
		/// Requires every child of the root to be a leaf with at most one mesh, and throws
		/// otherwise. Children without a mesh are left out of the result. Meshes whose material has
		/// no texture are carried over unchanged.
		/// </summary>
		internal AssimpModelData CombineWithAtlas(string atlasFilename, IList<TextureAtlasGenerator.Node> atlasElements, Size atlasSize)
		{
			var children = new List<AssimpNode>();
			var noImg = new List<AssimpNode>();
			foreach (var n in RootNode.Children)
			{
				if (n.Children.Count > 0)
					throw new Exception("There is a hierarchy, but there should be none!");
				if (n.Meshes.Count > 1)
					throw new Exception("More than 1 Mesh.");
				if (n.Mesh != null)
				{
					var mat = n.Mesh.Material;
					if (string.IsNullOrEmpty(mat.TextureFileName))
						noImg.Add(n);
					else
						children.Add(n);
				}
			}


			var newAllNodes = new List<AssimpNode>();

			var allVertices = new List<PositionNormalTextured>();
			var allIndices = new List<uint>();

			// Cloned first because the texture coordinates are rewritten in place below, which
			// leaves the original model's arrays untouched.
			for (int i = 0; i < children.Count; i++)
			{
				children[i] = children[i].Clone();
			}

			foreach (var child in children)
			{
				// Determine whether we can place it
				var mat = child.Mesh.Material;
				var file = mat.TextureFileName;
				var hit = false;
				foreach (var a in atlasElements)
				{
					if (a.ContainsImage)
					{
						var texFile = a.ImageFilename;
						if (texFile == null)
							continue;
						// Only atlas entries whose image file name equals the material's texture
						// name exactly apply.
						if (texFile != file)
							continue;

						hit = true;

						// Fix texture coords according to position in the atlas.
						float w = a.ImageSize.Width, h = a.ImageSize.Height;
						float sw = 1.0f / atlasSize.Width, sh = 1.0f / atlasSize.Height;

						var v = child.Mesh.Vertices;
						for (int vi = 0, vl = v.Length; vi < vl; vi++)
						{
							// Scales the coordinate to pixels within the image, offsets it by the
							// image's place in the atlas, then divides by the atlas size. For an
							// image 256 wide at left 512 in a 1024-wide atlas, u 0.5 becomes (512
							// + 128) / 1024 = 0.625.
							var u = a.rect.Left + v[vi].Tu * w;
							var vv = a.rect.Top + v[vi].Tv * h;
							v[vi].Tu = u * sw;
							v[vi].Tv = vv * sh;
						}

						// Concatenate vertices and faces.
						foreach (var ind in child.Mesh.Indices)
						{
							// Offsets each index by the vertices already gathered, so it points
							// into this mesh's part of the merged array: after one 100-vertex
							// mesh, index 5 becomes 105.
							allIndices.Add(ind + (uint)allVertices.Count);
						}

						allVertices.AddRange(child.Mesh.Vertices);
					}
				}
				if (!hit)
				{
					
					noImg.Add(child); // This Child SHOULD have an image, but it is missing. OR it is a mesh without any transformation it can apply.
				}

			}




			newAllNodes.AddRange(noImg);

			var newAtlasNodes = new List<AssimpNode>();
			var newAtlasMeshes = new List<AssimpMeshData>();

			var newAtlasVertices = allVertices.ToArray();
			var allAtlasIndices = allIndices.ToArray();

			// All matched meshes become one mesh whose material carries only the atlas texture
			// name; its colours keep their default values.
			newAtlasMeshes.Add(new AssimpMeshData(newAtlasVertices, allAtlasIndices, new SlimDX.Direct3D9.ExtendedMaterial() { TextureFileName = atlasFilename }));
			newAllNodes.Add(new AssimpNode(newAtlasNodes, newAtlasMeshes, Matrix.Identity));

			// The new root has no meshes of its own. Its children are the untextured and unmatched
			// nodes, followed by one identity-transform node holding the merged mesh.
			var newRootNode = new AssimpNode(newAllNodes, new List<AssimpMeshData>(), Matrix.Identity);
			var newData = new AssimpModelData(string.Copy(filename), newRootNode);
			return newData;
		}



		/// <summary>
		/// Yields one material per mesh, lazily, so a material shared by several meshes appears
		/// several times.
		/// </summary>
		internal IEnumerable<SlimDX.Direct3D9.ExtendedMaterial> GetAllMaterials()
		{
			foreach (var mesh in GetAllMeshes())
				yield return mesh.Material;
		}

		/// <summary>
		/// Only the root's direct children are searched; meshes on the root itself or on deeper
		/// nodes are not included.
		/// </summary>
		internal IList<AssimpMeshData> GetAllMeshes()
		{
			var meshes = new List<AssimpMeshData>();
			foreach (var child in RootNode.Children)
			{
				foreach (var mesh in child.Meshes)
				{
					meshes.Add(mesh);
				}
			}
			return meshes;
		}

		/// <summary>
		/// Resolves the name against the model file's directory and normalizes the result. An
		/// absolute relativePath comes back unchanged from Path.Combine.
		/// </summary>
		internal string GetTexturePath(string relativePath)
		{
            return Path.GetFullPath(Path.Combine(Directory, relativePath));
		}
	}
}
