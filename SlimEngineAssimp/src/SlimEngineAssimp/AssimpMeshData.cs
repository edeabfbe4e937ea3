/*
 * Holds one mesh as a flat vertex array and a triangle index array, ready to copy into Direct3D
 * buffers. It is built either from an imported mesh or directly from arrays. Clone copies both
 * arrays, so their contents can be rewritten without touching the source.
 */
using System;
using System.Linq;
using SlimDX.Direct3D9;
using SlimEngine.Vertex_Formats;

namespace SlimEngineAssimp
{
	internal class AssimpMeshData
	{

	
        public readonly int NumFaces;
        public readonly int NumVertices;
		public readonly PositionNormalTextured[] Vertices;
		public readonly uint[] Indices;
        public readonly ExtendedMaterial Material;

		public AssimpMeshData(PositionNormalTextured[] vertices, uint[] indices, SlimDX.Direct3D9.ExtendedMaterial material)
		{
			Vertices = vertices;
			Indices = indices;
			Material = material;
			// Assumes triangles, with three indices per face: 36 indices give 12 faces.
			NumFaces = indices.Length / 3;
			NumVertices = vertices.Length;
		}

		internal AssimpMeshData Clone()
		{
			return new AssimpMeshData((PositionNormalTextured[])Vertices.Clone(), (uint[])Indices.Clone(), Material);
		}

		/// <summary>
		/// Converts an imported mesh. Positions are scaled; normals and the first
		/// texture-coordinate set are copied where present and otherwise stay zero.
		/// </summary>
		public AssimpMeshData(aiMesh mesh, ExtendedMaterial mat, float scaling)
		{
			Material = mat;
			
			
			NumFaces = (int)mesh.mNumFaces;
			
			NumVertices = (int)mesh.mNumVertices;
		
            var aiPositions = mesh.mVertices;

			var aiNormals = mesh.mNormals;
			var aiTextureCoords = mesh.mTextureCoords;
			var aiTexCoords = aiTextureCoords != null ? aiTextureCoords[0] : null; // 0 is the first texture set

			// Fill Vertices
			Vertices = new PositionNormalTextured[NumVertices];
			for (int i = 0; i < NumVertices; i++)
			{
				// If there are fewer positions than the declared vertex count, the conversion
				// shows a message box and then throws.
				if(aiPositions.Count <= i)
				{
					System.Windows.Forms.MessageBox.Show("An error occured with this model. Please help to fix it and send your model to models@support.example!");
					throw new Exception("Not enough aiPositions for NumVertices: " + NumVertices);
				}
				
				Vertices[i].Position = AssimpUtility.ToVector(aiPositions[i], scaling);
				if (aiNormals != null && aiNormals.Count > i)
					Vertices[i].Normal = AssimpUtility.ToVector(aiNormals[i]);
				// Only u and v are taken; any third coordinate is ignored.
				if (aiTexCoords != null && aiTexCoords.Count > i)
				{
                    var tc = aiTexCoords[i];
					Vertices[i].Tu = tc.x;
					Vertices[i].Tv = tc.y;
				}
			}

			
            // Fill UVs/Faces
            var aiFaces = mesh.mFaces;
			Indices = new uint[NumFaces * 3];
            for (int i = 0; i < NumFaces; i++)
            {
                aiFace face = aiFaces[i];
                var aiIndices = face.mIndices;
                // Reads exactly three indices per face, which relies on the importer's
                // triangulation step.
                for(int ind  = 0; ind < 3; ind++)
                {
					Indices[i * 3 + ind] = aiIndices[ind];
                }
            }
		}
	}
}
