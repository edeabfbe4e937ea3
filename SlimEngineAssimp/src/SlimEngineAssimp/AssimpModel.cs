/*
 * A renderable resource built on loaded model data, and Preload must succeed before Render.
 * Preload loads every material texture into a cache keyed by the name the material gives, then
 * creates one Direct3D mesh per mesh data. Texture files are read on a background thread and
 * handed through a producer-consumer queue to the calling thread, which creates the textures from
 * the bytes. Render walks the node tree, combining each node's transform with its parent's, and
 * draws each mesh with its material and texture. Dispose releases meshes and textures and clears
 * the preloaded flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using SlimEngine;
using SlimEngine.Resources;
using SlimEngine.Vertex_Formats;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace SlimEngineAssimp
{		
	public class AssimpModel : SlimEngine.Resource, IRenderable
	{
        public SceneObject SO;

        public bool IsPreloaded
        {
            get;
            private set;
        }

        private Matrix Transformation
        {
            get;
            set;
        }

		/// <summary>
		/// Filled by CacheMeshes from Data.GetAllMeshes and keyed by the mesh data object itself.
		/// Render skips any mesh without an entry.
		/// </summary>
		private readonly Dictionary<AssimpMeshData, MeshResource> Meshes = new Dictionary<AssimpMeshData,MeshResource>();
		/// <summary>
		/// Keyed by the texture name as written in the material, which is also the key Render looks
		/// up.
		/// </summary>
		private readonly TextureCache Textures = new TextureCache();

        public AssimpModelData Data;
		/// <summary>
		/// Format and mipmap choice passed to every texture load; mipmaps comes from the
		/// constructor.
		/// </summary>
		private Format texFormat = Format.Dxt1;
		private bool mipmaps = true;

        public AssimpModel(AssimpModelData data, bool mipmapping) 
		{
			this.Data = data;
			this.mipmaps = mipmapping;
        
			IsPreloaded      = false;
			Transformation  = Matrix.Identity;
        }


		/// <summary>
		/// Resolves the material's texture name against the model's directory but caches the
		/// texture under the unresolved name.
		/// </summary>
		private void LoadTextureRelative(ResourcePool pool, string texFilename)
		{
			LoadTextureAbsolute(pool, texFilename, Data.GetTexturePath(texFilename));
		}

		/// <summary>
		/// The first load for a given name wins and later calls with that name do nothing, so a
		/// texture shared by several materials is created once.
		/// </summary>
		private void LoadTextureAbsolute(ResourcePool pool, string filenameInMaterial, string absoluteFilename)
		{
			if (!Textures.ContainsKey(filenameInMaterial))
			{
				Textures.Add(filenameInMaterial, pool.LoadTexture(absoluteFilename, mipmaps, texFormat));
			}
		}

		private void LoadTextureFromMemory(ResourcePool pool, string filename, byte[] data)
		{
			if (!Textures.ContainsKey(filename))
			{
				Textures.Add(filename, pool.LoadTexture(data, mipmaps, texFormat));
			}
		}

		private void TileTexture(ref Image img, float maxWidth, float maxHeight, float uRepetition, float vRepetition)
		{

			img.Dispose();
		}

		/// <summary>
		/// Returns true and sets IsPreloaded once textures and meshes are loaded. errorMessage is
		/// empty, or holds as text the number of texture files that could not be read. Exceptions
		/// from texture or mesh creation reach the caller and leave IsPreloaded false.
		/// </summary>
		public bool Preload(ResourcePool pool, Action<float> updateProgress, out string errorMessage)
		{
			Image atlasImage = null;
			List<TextureAtlasGenerator.InsertedImage> atlasElements = new List<TextureAtlasGenerator.InsertedImage>();
			
			try
			{
				errorMessage = "";
				int errors = 0;
                var clock = new Benchmark("Texloading for the cathedral", 1);
				bool loadSingle = false;

				if (loadSingle)
				{
					foreach (var material in Data.GetAllMaterials())
					{
						if (!string.IsNullOrEmpty(material.TextureFileName))
							LoadTextureRelative(pool, material.TextureFileName);
					}
				}
				else
				{
					// A texture used by several materials is listed once per material;
					// LoadTextureFromMemory skips the repeats.
					var texFiles = new List<string>();
					var loadedData = new ProducerConsumer<TextureLoadingInfo>();


					foreach (var material in Data.GetAllMaterials())
					{
						if (!string.IsNullOrEmpty(material.TextureFileName))
							texFiles.Add(material.TextureFileName);
					}
					// The worker only reads file bytes; textures are created on this thread from
					// the bytes it queues.
					var loadingThread = new System.Threading.Thread(() =>
					{
						foreach (var texFile in texFiles)
						{
							byte[] data;
							try
							{
								data = System.IO.File.ReadAllBytes(Data.GetTexturePath(texFile));
							}
							catch (Exception)
							{
								// A file that can't be read is skipped and counted, so fewer
								// textures end up loaded than were listed.
								errors++;
								continue;
							}
							loadedData.Enqueue(new TextureLoadingInfo() { data = data, filename = texFile });
						}
						// The null item marks the end of the list and stops the consume loop
						// below. It is queued even when reads fail, so the loop does not wait
						// forever.
						loadedData.Enqueue(null);
					});
					loadingThread.Start();
					while (true)
					{
						// Blocks until the worker queues the next item.
						var p = loadedData.Consume();
						if (p == null)
							break;
						LoadTextureFromMemory(pool, p.filename, p.data);
						if (updateProgress != null)
							updateProgress(Textures.Count / (float)texFiles.Count);
					}
					// The worker has queued its final null by now, so its error count is complete.
					if (errors > 0)
					{
						errorMessage = errors.ToString();
					}
				}

                CacheMeshes(Data.GetAllMeshes(), pool);
				IsPreloaded = true;

				// OK!
				return true;
			}
			finally
			{
				// Releases any atlas images gathered during the load, both when Preload returns
				// and when it throws.
				foreach (var b in atlasElements)
				{
					b.Img.Dispose();
				}
				atlasElements.Clear();
				if (atlasImage != null)
					atlasImage.Dispose();
			}
		}

		private class TextureLoadingInfo
		{
			public string filename;
			public byte[] data;
		}



		/// <summary>
		/// Throws unless Preload has succeeded since construction or since the last Dispose.
		/// </summary>
		public void Render(Renderer renderer)
		{
			if (!IsPreloaded)
				throw new Exception("Model " + Data + " is not preloaded.");

			// Nodes are placed within the world the caller has set, which is restored afterwards.
			Matrix world = renderer.World;
			Render(renderer, Data.RootNode, Transformation * world);
			renderer.World = world;
		}
		/// <summary>
		/// Children are drawn before this node's own meshes. Each child receives this node's
		/// combined matrix, so transforms compose from leaf outward, as node * parent * model *
		/// world.
		/// </summary>
		private void Render(Renderer ren, AssimpNode node, Matrix parentMatrix)
		{
			Matrix nodeMatrix = node.Transformation * parentMatrix;
			foreach (var child in node.Children)
			{
				Render(ren, child, nodeMatrix);
			}

			// Set after the children because their draws changed the world matrix.
			ren.World = nodeMatrix;
			var meshes = node.Meshes;
			for (int i = 0; i < meshes.Count; i++)
			{
				var mesh = node.Meshes[i];
				var dxMaterial = mesh.Material;
				ren.Device.Material = dxMaterial.MaterialD3D;
				DXTexture tex = null;
				if (!string.IsNullOrEmpty(dxMaterial.TextureFileName))
				{
					Textures.TryGetValue(dxMaterial.TextureFileName, out tex);
				}
				// Passing null clears stage 0, so an untextured mesh does not reuse the previous
				// mesh's texture.
				ren.Device.SetTexture(0, tex);
				MeshResource meshRes;
				Meshes.TryGetValue(mesh, out meshRes);
				if(meshRes != null)
					Render(ren, meshRes);
			}
		}

		/// <summary>
		/// Draws each subset listed in the mesh's attribute table, one draw call per entry.
		/// </summary>
		private void Render(Renderer ren, MeshResource meshResource)
		{
			var ats = meshResource.Mesh.GetAttributeTable();
			for (int i = 0; i < ats.Length; i++)
			{
				meshResource.Mesh.DrawSubset(i);
			}
		}

		


		/// <summary>
		/// Throws if the same mesh object appears twice, because Dictionary.Add rejects duplicate
		/// keys.
		/// </summary>
		private void CacheMeshes(IList<AssimpMeshData> meshes, ResourcePool pool)
		{
			for (int i = 0; i < meshes.Count; i++)
			{
				AssimpMeshData mesh = meshes[i];
				BoundingBox _;
				Meshes.Add(mesh, CreateMesh(mesh, out _, pool));
			}
		}

		/// <summary>
		/// Creates a managed mesh with 32-bit indices sized from the mesh data, fills its buffers,
		/// and sorts it by attribute. It also computes a bounding box from the untransformed
		/// positions.
		/// </summary>
		private MeshResource CreateMesh(AssimpMeshData mesh, out BoundingBox bb, ResourcePool pool)
		{

			var mr = pool.CreateMesh(mesh.NumFaces, mesh.NumVertices, MeshFlags.Use32Bit | MeshFlags.Managed, PositionNormalTextured.format);           
			mr.Mesh.VertexBuffer.SetData(mesh.Vertices);
			mr.Mesh.IndexBuffer.SetData(mesh.Indices);
            // Runs after the buffers are filled, since it reorders their contents.
            mr.Mesh.OptimizeInPlace(MeshOptimizeFlags.AttributeSort);
			
			var vertices = new Vector3[mesh.Vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = mesh.Vertices[i].Position;
			}

			bb = BoundingBox.FromPoints(vertices);
			return mr; 
            
		}



        /// <summary>
        /// Clears both caches and the preloaded flag, so Render throws until Preload runs again.
        /// </summary>
        public override void Dispose()
		{

			foreach (var mr in Meshes.Values)
				mr.Dispose();
			Meshes.Clear();

			foreach (var t in Textures.Values)
				t.Dispose();
			Textures.Clear();
			IsPreloaded = false;

			base.Dispose();
		}
    }
}
