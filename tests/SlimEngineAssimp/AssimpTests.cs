/*
 * Writes a small OBJ model, its material file and a red texture into a new temp folder, loads it
 * through the shared AssimpLoader instance and checks the mesh data, the materials and the
 * caching. Some tests open an Engine window so that AssimpModel can preload meshes and textures
 * into the pool and render them. Private fields, read through TestReflection, show the built
 * buffers and the texture cache. A list subclass records the renderer's world at each mesh draw,
 * so the test can check how node transforms combine with the caller's world.
 */
namespace SlimEngineAssimpTests
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using SlimDX;
	using SlimDX.Direct3D9;
	using SlimEngine;
	using SlimEngine.Resources;
	using SlimEngineAssimp;
	using SlimEngineTests;
	using Xunit;
	using static TestReflection;

	/// <summary>
	/// Models written here, loaded through AssimpLoader and the real Assimp library.
	/// </summary>
	public class AssimpTests
	{
		// A textured quad (material red), a triangle whose texture is missing (material blue) and a line.
		const string Obj = "mtllib m.mtl\no quad\nv 0 0 0\nv 2 0 0\nv 2 4 0\nv 0 4 0\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nvn 0 0 1\nusemtl red\nf 1/1/1 2/2/1 3/3/1 4/4/1\n"
			+ "o tri\nv 5 0 0\nv 6 0 0\nv 5 1 0\nusemtl blue\nf 5 6 7\no line\nv 9 9 9\nv 9 8 9\nl 8 9\n";
		/// <summary>
		/// Ka, Kd and Ks give the ambient, diffuse and specular colours, and Ns gives the power
		/// checked below; blue names a texture file that is never written.
		/// </summary>
		const string Mtl = "newmtl red\nKa 0.1 0.2 0.3\nKd 1 0 0\nKs 0.5 0.5 0.5\nNs 20\nmap_Kd red.png\nnewmtl blue\nKd 0 0 1\nmap_Kd missing.png\n";

		/// <summary>
		/// Writes the model, its material file and its texture into a folder of its own.
		/// </summary>
		static string WriteModel(string name)
		{
			// A new GUID gives each call its own folder and path, so no test loads a path that an
			// earlier call already loaded.
			string dir = Path.Combine(Path.GetTempPath(), "slimengineassimp-" + name + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "m.mtl"), Mtl);
			// Engine.Png writes a 4x4 red PNG to the temp folder; it is copied in under the name
			// that map_Kd gives in m.mtl.
			File.Copy(Engine.Png(4, 4, Color.Red), Path.Combine(dir, "red.png"));
			string file = Path.Combine(dir, name);
			File.WriteAllText(file, Obj);
			return file;
		}

		[Fact]
		public void ObjLoadsWithItsMeshesAndMaterialsOnceAndIsCached()
		{
			string file = WriteModel("model.obj");
			AssimpModelData data = AssimpLoader.Instance.Load(file);
			// A second Load of the same path returns the very same object.
			Assert.Same(data, AssimpLoader.Instance.Load(file));

			// The line mesh is left out; the quad comes back as two triangles.
			IList<AssimpMeshData> meshes = data.GetAllMeshes();
			Assert.Equal(2, meshes.Count);
			// The vertex count tells the two meshes apart: the quad keeps its 4 corners and the
			// triangle keeps 3.
			AssimpMeshData quad = meshes.Single(m => m.NumVertices == 4), tri = meshes.Single(m => m.NumVertices == 3);
			Assert.Equal(2, quad.NumFaces);
			Assert.Equal(6, quad.Indices.Length);
			// Two triangles give six indices, and each index falls within the quad's four
			// vertices.
			Assert.All(quad.Indices, i => Assert.InRange(i, 0u, 3u));
			// Left-handed: z flips, so the normal (0,0,1) becomes (0,0,-1); FlipUVs turns v into 1 - v.
			PositionNormalTexturedCheck(quad, new Vector3(2, 4, 0), new Vector3(0, 0, -1), 1, 0);
			// This corner had vt 1 0, so v becomes 1 - 0 = 1; the corner (2,4,0) above had vt 1 1,
			// which gives v = 0.
			PositionNormalTexturedCheck(quad, new Vector3(2, 0, 0), new Vector3(0, 0, -1), 1, 1);
			// X*9+Y sorts both sets the same way whatever the vertex order: (5,0) gives 45, (5,1)
			// gives 46 and (6,0) gives 54.
			Assert.Equal(new[] { new Vector3(5, 0, 0), new Vector3(6, 0, 0), new Vector3(5, 1, 0) }.OrderBy(v => v.X * 9 + v.Y), tri.Vertices.Select(v => v.Position).OrderBy(v => v.X * 9 + v.Y));
			// The face "f 5 6 7" has no texture coordinates, so u + v is expected to be zero.
			Assert.All(tri.Vertices, v => Assert.Equal(0f, v.Tu + v.Tv));

			Assert.Equal("red.png", quad.Material.TextureFileName);
			// Color4 takes alpha first, so (1,1,0,0) is opaque red from Kd 1 0 0.
			Assert.Equal(new Color4(1, 1, 0, 0), quad.Material.MaterialD3D.Diffuse);
			Assert.Equal(new Color4(1, 0.1f, 0.2f, 0.3f), quad.Material.MaterialD3D.Ambient);
			Assert.Equal(new Color4(1, 0.5f, 0.5f, 0.5f), quad.Material.MaterialD3D.Specular);
			Assert.Equal(20f, quad.Material.MaterialD3D.Power);
			Assert.Equal("missing.png", tri.Material.TextureFileName);
			Assert.Equal(new Color4(1, 0, 0, 1), tri.Material.MaterialD3D.Diffuse);
			// The texture name is resolved against the model file's folder.
			Assert.Equal(Path.Combine(Path.GetDirectoryName(file), "red.png"), data.GetTexturePath("red.png"));
		}

		static void PositionNormalTexturedCheck(AssimpMeshData mesh, Vector3 position, Vector3 normal, float u, float v)
		{
			var vertex = mesh.Vertices.Single(x => x.Position == position);
			Assert.Equal(normal, vertex.Normal);
			Assert.Equal(new[] { u, v }, new[] { vertex.Tu, vertex.Tv });
		}

		[Fact]
		public void PreloadBuildsTheMeshesAndLoadsTheTexturesThatExist()
		{
			using (Engine engine = new Engine())
			{
				var model = new AssimpModel(AssimpLoader.Instance.Load(WriteModel("preload.obj")), true);
				// Render throws until Preload has run.
				Assert.Throws<Exception>(() => model.Render(engine.Renderer));
				var progress = new List<float>();
				string error;
				Assert.True(model.Preload(engine.Pool, progress.Add, out error));
				Assert.True(model.IsPreloaded);
				// missing.png can't be read and is skipped and counted: one of two listed textures loads.
				Assert.Equal("1", error);
				Assert.Equal(new[] { "red.png" }, Field<SlimEngineAssimp.TextureCache>(model, "Textures").Keys);
				// A single progress value, 0.5, is reported for the two listed textures.
				Assert.Equal(new[] { 0.5f }, progress);

				var meshes = Field<Dictionary<AssimpMeshData, MeshResource>>(model, "Meshes");
				Assert.Equal(2, meshes.Count);
				foreach (var pair in meshes)
				{
					Mesh mesh = pair.Value.Mesh;
					// A lock with offset and size zero covers the whole buffer.
					using (DataStream v = mesh.VertexBuffer.Lock(0, 0, LockFlags.None))
					using (DataStream i = mesh.IndexBuffer.Lock(0, 0, LockFlags.None))
					{
						// Position, normal and uv: eight floats a vertex.
						var r = new BinaryReader(v);
						// The quad's 4 vertices take 32 floats, which is 128 bytes, so v.Length /
						// 4 gives the number of floats.
						Assert.Equal(pair.Key.Vertices.SelectMany(x => new[] { x.Position.X, x.Position.Y, x.Position.Z, x.Normal.X, x.Normal.Y, x.Normal.Z, x.Tu, x.Tv }),
							Enumerable.Range(0, (int)v.Length / 4).Select(x => r.ReadSingle()).ToArray());
						r = new BinaryReader(i);
						// Indices are 32-bit: the quad's 6 indices take 24 bytes.
						Assert.Equal(pair.Key.Indices, Enumerable.Range(0, (int)i.Length / 4).Select(x => r.ReadUInt32()).ToArray());
					}
					// A single attribute range means that each mesh is drawn as one subset.
					Assert.Single(mesh.GetAttributeTable());
				}
				model.Render(engine.Renderer);
				model.Dispose();
				// Dispose empties the Meshes dictionary.
				Assert.Empty(meshes);
			}
		}

		/// <summary>
		/// Reads the renderer's world each time Render takes one of the node's meshes.
		/// </summary>
		class WorldAtDraw : List<AssimpMeshData>, IList<AssimpMeshData>
		{
			public Renderer Renderer;
			public readonly List<Matrix> Seen = new List<Matrix>();

			AssimpMeshData IList<AssimpMeshData>.this[int index]
			{
				// Only reads through IList<T> are recorded; this[index] inside the getter uses
				// List's own indexer, so it does not recurse.
				get { Seen.Add(Renderer.World); return this[index]; }
				set { this[index] = value; }
			}
		}

		[Fact]
		public void NodesDrawTheirMeshesInTheirPlaceWithinTheCallersWorld()
		{
			string file = WriteModel("nodes.obj");
			// Assimp's matrix keeps a translation in its fourth column: a4, b4, c4.
			IntPtr native = Marshal.AllocHGlobal(64);
			// The values are laid out row by row, a1 to a4 and then b1 to b4, so 1, 2 and 3 land
			// in a4, b4 and c4.
			Marshal.Copy(new float[] { 1, 0, 0, 1, 0, 1, 0, 2, 0, 0, 1, 3, 0, 0, 0, 1 }, 0, native, 16);
			Matrix translation = AssimpUtility.ToMatrix(new aiMatrix4x4(native));
			Marshal.FreeHGlobal(native);
			Assert.Equal(Matrix.Translation(1, 2, 3), translation);

			using (Engine engine = new Engine())
			{
				var meshes = new WorldAtDraw { Renderer = engine.Renderer };
				meshes.Add(AssimpLoader.Instance.Load(file).GetAllMeshes()[0]);
				var leaf = new AssimpNode(new List<AssimpNode>(), meshes, translation);
				// The root holds no meshes and scales by 2; its single child, the leaf, holds the
				// translation and the mesh.
				var model = new AssimpModel(new AssimpModelData(file, new AssimpNode(new List<AssimpNode> { leaf }, new List<AssimpMeshData>(), Matrix.Scaling(2, 2, 2))), true);
				string error;
				model.Preload(engine.Pool, null, out error);
				Matrix world = Matrix.Translation(0, 0, 10);
				engine.Renderer.World = world;
				model.Render(engine.Renderer);
				// The leaf's matrix comes first, then its parent's and then the caller's: the
				// origin goes to (1,2,3), then (2,4,6), then (2,4,16). A single distinct matrix
				// means that every draw saw the same world.
				Assert.Equal(translation * (Matrix.Scaling(2, 2, 2) * world), Assert.Single(meshes.Seen.Distinct()));
				// Render puts back the world it was given.
				Assert.Equal(world, engine.Renderer.World);
			}
		}

		[Fact]
		public void FileThatCanNotBeReadGivesNullAndIsNotCached()
		{
			string dir = Path.GetDirectoryName(WriteModel("x.obj"));
			string missing = Path.Combine(dir, "later.obj");
			Assert.Null(AssimpLoader.Instance.Load(missing));
			File.WriteAllText(missing, Obj);
			// The earlier failure was not cached, so the same path loads once the file exists.
			Assert.NotNull(AssimpLoader.Instance.Load(missing));
		}

		[Fact]
		public void SupportedExtensionsDecideWhatCanBeLoadedAndFound()
		{
			// Extension matching ignores case and any folders in the path.
			Assert.True(AssimpLoader.Instance.CanLoad("a/b.OBJ"));
			Assert.False(AssimpLoader.Instance.CanLoad("notes.txt"));
			Assert.False(AssimpLoader.Instance.CanLoad("model."));
			Assert.StartsWith("3D Models|*.dae;*.blend;*.3ds;", AssimpLoader.FileDialogFilterString);

			string dir = Path.GetDirectoryName(WriteModel("found.obj"));
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.WriteAllText(Path.Combine(dir, "sub", "deep.3ds"), "");
			// FindModels searches subfolders and picks files by extension, so the empty deep.3ds
			// is found, while m.mtl and red.png are not.
			Assert.Equal(new[] { "deep.3ds", "found.obj" }, AssimpLoader.Instance.FindModels(dir).Select(Path.GetFileName).OrderBy(f => f));
		}
	}
}
