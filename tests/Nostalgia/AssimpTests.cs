using System;
using System.IO;
using Nostalgia.Objects.DrawableObjects.SurfaceObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Objects.SceneObjects;
using Nostalgia.Resources;
using OpenTK;
using Xunit;
using static NostalgiaHelpers;
using ShaderResources = Nostalgia.Properties.ShaderResources;

namespace Tests.Nostalgia
{
	/// <summary>
	/// Models loaded as the demo loads them, through AssimpObject and the real Assimp library, from
	/// files written here.
	/// </summary>
	public class AssimpTests
	{
		/// <summary>
		/// Writes the file (unless text is null) and returns its path with backslashes, as the demo
		/// writes its paths.
		/// </summary>
		private static string Write(string name, string text)
		{
			string directory = Path.Combine(Path.GetTempPath(), "assimp-tests");
			Directory.CreateDirectory(directory);
			string path = Path.Combine(directory, name);
			if (text != null)
			{
				File.WriteAllText(path, text);
			}
			return path.Replace('/', '\\');
		}

		/// <summary>
		/// Loads the file as the demo does, closing any error box it shows; box is that box's
		/// caption and text, or null.
		/// </summary>
		private static AssimpObject Load(string name, string text, out string box, out Exception thrown)
		{
			string path = Write(name, text);
			AssimpObject model = null;
			box = ErrorBox(() => model = new AssimpObject(new ObjectCollection(), path), out thrown);
			return model;
		}

		private static AssimpObject Load(string name, string text)
		{
			string box;
			Exception thrown;
			AssimpObject model = Load(name, text, out box, out thrown);
			Assert.Null(box);
			Assert.Null(thrown);
			return model;
		}

		/// <summary>
		/// The index of the vertex at (x, y, z).
		/// </summary>
		private static int Find(Mesh mesh, float x, float y, float z)
		{
			return Array.FindIndex(mesh.Vertices, v => v == new Vector4(x, y, z, 1.0f));
		}

		[Fact]
		public void QuadComesBackTriangulatedWithItsNormalsAndTextureCoordinates()
		{
			Mesh mesh = Assert.Single(Load("quad.obj", "v 0 0 0\nv 2 0 0\nv 2 4 0\nv 0 4 0\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 0.25\nvn 0 0 1\nf 1/1/1 2/2/1 3/3/1 4/4/1\n").Meshes);

			Assert.Equal(4, mesh.NumVertices);
			Assert.Equal(2, mesh.NumFaces);
			Assert.Equal(6, mesh.Indices.Length);
			// V is flipped: the file's 0.25 comes back as 0.75.
			Assert.Equal(new Vector2(0.0f, 1.0f), mesh.TexCoords[Find(mesh, 0, 0, 0)]);
			Assert.Equal(new Vector2(1.0f, 1.0f), mesh.TexCoords[Find(mesh, 2, 0, 0)]);
			Assert.Equal(new Vector2(1.0f, 0.0f), mesh.TexCoords[Find(mesh, 2, 4, 0)]);
			Assert.Equal(new Vector2(0.0f, 0.75f), mesh.TexCoords[Find(mesh, 0, 4, 0)]);
			Assert.All(mesh.Normals, normal => Assert.Equal(Vector3.UnitZ, normal));
			// Both triangles keep the quad's counter-clockwise winding and together cover its area.
			float area = 0.0f;
			for (int face = 0; face < mesh.NumFaces; face++)
			{
				Vector4[] v = mesh.Polygons[face].Vertices;
				Assert.Equal(Vector3.UnitZ, mesh.Polygons[face].FaceNormal);
				area += Vector3.Cross(v[1].Xyz - v[0].Xyz, v[2].Xyz - v[0].Xyz).Length / 2.0f;
			}
			Assert.Equal(8.0f, area);
		}

		[Fact]
		public void SkinnedModelComesBackWithItsAnimationBoneIndicesAndWeights()
		{
			// Two bones ("arm" a child of "root"); the middle vertex hangs half on each.
			AssimpObject model = Load("skin.smd", "version 1\nnodes\n0 \"root\" -1\n1 \"arm\" 0\nend\nskeleton\ntime 0\n0 0 0 0 0 0 0\n1 1 0 0 0 0 0\n" +
			                                    "time 2\n0 0 0 0 0 0 0\n1 2 0 0 0 0 1.0\nend\ntriangles\nmat\n0 0 0 0 0 0 1 0 0 1 0 0.5\n" +
			                                    "0 1 0 0 0 0 1 1 0 2 0 0.5 1 0.5\n1 1 1 0 0 0 1 1 1 1 1 1.0\nend\n");
			Mesh mesh = Assert.Single(model.Meshes);

			Assert.Equal(2.0, Assert.Single(model.Animations).DurationInTicks);
			Assert.Equal(2, mesh.NumBones);
			Assert.Equal(new Vector4(0, 0, 0, 0), mesh.BoneIndices[Find(mesh, 0, 0, 0)]);
			Assert.Equal(new Vector4(1, 0, 0, 0), mesh.BoneWeights[Find(mesh, 0, 0, 0)]);
			Assert.Equal(new Vector4(0, 1, 0, 0), mesh.BoneIndices[Find(mesh, 1, 0, 0)]);
			Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), mesh.BoneWeights[Find(mesh, 1, 0, 0)]);
			Assert.Equal(new Vector4(1, 0, 0, 0), mesh.BoneIndices[Find(mesh, 1, 1, 0)]);
			Assert.Equal(new Vector4(1, 0, 0, 0), mesh.BoneWeights[Find(mesh, 1, 1, 0)]);
		}

		/// <summary>
		/// A file the library can't read takes AssimpObject's error path: the error box, and an
		/// empty model that loads and unloads as usual.
		/// </summary>
		[Fact]
		public void UnreadableFileShowsTheLoadError()
		{
			string box;
			Exception thrown;
			AssimpObject model = Load("notamodel.obj", "this is not a model\n", out box, out thrown);

			Assert.Null(thrown);
			Assert.StartsWith("Error loading model file: ", box);
			model.Load();
			model.Unload();
			Assert.Empty(model.Meshes);
		}

		[Fact]
		public void AnimatedNodesDrawTheirOwnMeshesAndAnAnimationOutOfRangeIsIgnored()
		{
			ObjectCollection collection = NewCollection();
			collection.ActiveCamera = new Camera { Width = 4, Height = 3 };
			// Two triangles, each in its own node under the root; the first node is animated.
			AssimpObject model = new AssimpObject(collection, Write("two.gltf", ("{'asset':{'version':'2.0'},'scene':0,'scenes':[{'nodes':[2]}],'nodes':[{'mesh':0},{'mesh':1},{'children':[0,1]}]," +
			                                       "'meshes':[{'primitives':[{'attributes':{'POSITION':0}}]},{'primitives':[{'attributes':{'POSITION':1}}]}]," +
			                                       "'animations':[{'channels':[{'sampler':0,'target':{'node':0,'path':'translation'}}],'samplers':[{'input':2,'output':3}]}]," +
			                                       "'accessors':[{'bufferView':0,'componentType':5126,'count':3,'type':'VEC3','min':[0,0,0],'max':[1,1,0]}," +
			                                       "{'bufferView':0,'byteOffset':36,'componentType':5126,'count':3,'type':'VEC3','min':[0,0,1],'max':[1,1,1]}," +
			                                       "{'bufferView':0,'byteOffset':72,'componentType':5126,'count':2,'type':'SCALAR','min':[0],'max':[1]}," +
			                                       "{'bufferView':0,'byteOffset':80,'componentType':5126,'count':2,'type':'VEC3'}],'bufferViews':[{'buffer':0,'byteLength':104}]," +
			                                       "'buffers':[{'byteLength':104,'uri':'data:application/octet-stream;base64,AAAAAAAAAAAAAAAAAACAPwAAAAAAAAAAAAAAAAAAgD8AAAAAAAAAAAAA" +
			                                       "AAAAAIA/AACAPwAAAAAAAIA/AAAAAAAAgD8AAIA/AAAAAAAAgD8AAAAAAAAAAAAAAAAAAIA/AAAAAAAAAAA='}]}").Replace('\'', '"')));
			Assert.Equal(2, model.Meshes.Count);
			foreach (Mesh mesh in model.Meshes)
			{
				mesh.Material = new Material { Shader = new Shader(collection.ActiveWindow.CgContext) { VertexShaderSource = ShaderResources.DefaultMeshShader, VertexShaderEntryFunction = "DefaultMeshVertexShader", FragmentShaderSource = ShaderResources.DefaultMeshShader, FragmentShaderEntryFunction = "OpaqueMeshFragmentShader" } };
				Assert.True(mesh.Material.Load());
			}
			model.Load();

			model.SetAnimation(1);
			model.SetAnimation(-2);
			model.Draw(1, 16);

			Assert.All(model.Meshes, mesh => Assert.NotNull(mesh.Material.Shader.GetVertexShaderParameter("modelMatrix").Value));
			model.Unload();
			collection.ActiveWindow.Dispose();
		}
	}
}
