/*
 * A tree node pairing a local transform with mesh data and child nodes. It is built either
 * recursively from an imported node, resolving mesh indices into the shared mesh list, or directly
 * from lists. Clone deep-copies children and meshes.
 */
using System.Collections.Generic;
using SlimDX;

namespace SlimEngineAssimp
{
	internal class AssimpNode
	{
		/// <summary>
		/// Returns the first mesh, or null when the node has none; CombineWithAtlas uses it on
		/// nodes with at most one mesh.
		/// </summary>
		public AssimpMeshData Mesh
		{
			get
			{
				if (Meshes.Count == 0)
					return null; // No Mesh
				return Meshes[0];
			}
		}

		public readonly List<AssimpNode> Children = new List<AssimpNode>();
        public readonly IList<AssimpMeshData> Meshes = new List<AssimpMeshData>();
		public readonly Matrix Transformation = Matrix.Identity;

        public AssimpNode(aiNode source, IList<AssimpMeshData> allMeshes, SlimDX.Direct3D9.ExtendedMaterial[] allMaterials)
		{
			Transformation = AssimpUtility.ToMatrix(source.mTransformation);
			foreach(uint n in source.mMeshes)
			{
                // Null entries are line or point meshes the loader left out, so a node may hold
                // fewer meshes than its source lists.
                if(allMeshes[(int)n] != null)
				    Meshes.Add(allMeshes[(int)n]);
			}
			foreach (aiNode n in source.mChildren)
			{
				Children.Add(new AssimpNode(n, allMeshes, allMaterials));
			}
		}

		public AssimpNode(List<AssimpNode> children, IList<AssimpMeshData> meshes, Matrix transformation)
		{
			// Keeps the given lists themselves rather than copies.
			Children = children;
			Meshes = meshes;
			Transformation = transformation;
		}

		internal AssimpNode Clone()
		{
			var c2 = new List<AssimpNode>();
			var m2 = new List<AssimpMeshData>();
			foreach (var c in Children)
				c2.Add(c.Clone());
			foreach (var m in Meshes)
				m2.Add(m.Clone());
			return new AssimpNode(c2, m2, Transformation);
		}
	}
}
