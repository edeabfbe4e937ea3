/*
 * Checks the engine's GPU resources and scene objects on a NewWindow context: PNG and blank
 * textures, cube maps, bitmap-backed textures, texture-manager debug stepping and removal,
 * material binding and framebuffer attachments. It also covers collection lookup, camera,
 * transform and light maths that need no GL. GPU tests write their inputs as PNG files through
 * WritePng or through a texture's Graphics. They then read texels back with ReadPixels or query
 * bindings and viewport with GL.GetInteger, and dispose each window in a using block.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Nostalgia.Enumerations;
using Nostalgia.Objects.DrawableObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Objects.SceneObjects;
using Nostalgia.Resources;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;
using static NostalgiaHelpers;
using GLPixelFormat = OpenTK.Graphics.OpenGL.PixelFormat;

namespace Tests.Nostalgia
{
	/// <summary>
	/// Textures, the texture manager, the object collection and lights, through a real window
	/// (OpenGL on Mesa under Xvfb) where GL is needed.
	/// </summary>
	public class ResourceTests
	{
		/// <summary>
		/// Writes a PNG whose pixel (x, y) has the colour colors[y, x]; returns its path written
		/// with backslashes, as the demo writes its paths.
		/// </summary>
		private static string WritePng(string name, Color[,] colors)
		{
			string directory = Path.Combine(Path.GetTempPath(), "res-tests");
			Directory.CreateDirectory(directory);
			string path = Path.Combine(directory, name);
			// Bitmap takes width first, so columns come from GetLength(1) and rows from
			// GetLength(0).
			using (Bitmap bitmap = new Bitmap(colors.GetLength(1), colors.GetLength(0), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				for (int y = 0; y < colors.GetLength(0); y++)
					for (int x = 0; x < colors.GetLength(1); x++)
						bitmap.SetPixel(x, y, colors[y, x]);
				bitmap.Save(path, ImageFormat.Png);
			}
			return path.Replace('/', '\\');
		}

		[Fact]
		public void WindowGetsCoreProfile()
		{
			using (var window = NewWindow())
			{
				// The context must be a core profile of major version 4.
				Assert.True(window.CoreProfile);
				Assert.StartsWith("4.", window.ContextVersion);
			}
		}

		[Fact]
		public void PngTextureHasItsSizeAndPixelsOnTheGpu()
		{
			// Lime is pure green (0, 255, 0). The last pixel has alpha 128 and RGB 10, 20, 30, and
			// it must come back unpremultiplied as B 30, G 20, R 10, A 128.
			string path = WritePng("three.png", new[,] { { Color.Red, Color.Lime, Color.Blue }, { Color.White, Color.Black, Color.FromArgb(128, 10, 20, 30) } });
			using (var window = NewWindow())
			{
				// Width and height are 0 with a path given. The size (3, 2) checked next comes
				// from the PNG itself.
				Texture2D texture = window.TextureManager.GetTexture2D(path, "three", 0, 0, true, true, false, PixelInternalFormat.Rgba8, GLPixelFormat.Bgra, PixelType.UnsignedByte);

				Assert.Equal(new Vector2(3, 2), texture.TextureSize);
				byte[] pixels = ReadPixels(TextureTarget.Texture2D, texture.TextureIndex, TextureTarget.Texture2D, 6);
				// BGRA, top row first.
				Assert.Equal(new byte[] { 0, 0, 255, 255, 0, 255, 0, 255, 255, 0, 0, 255, 255, 255, 255, 255, 0, 0, 0, 255, 30, 20, 10, 128 }, pixels);
			}
		}

		[Fact]
		public void CubeMapHoldsItsSixFacesInOrder()
		{
			Color[] colors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta };
			using (var window = NewWindow())
			{
				Texture2D[] faces = new Texture2D[6];
				for (int i = 0; i < 6; i++)
				{
					faces[i] = window.TextureManager.GetTexture2D(WritePng("face" + i + ".png", new[,] { { colors[i] } }), "face " + i, 0, 0, true, false, false, PixelInternalFormat.Rgba8, GLPixelFormat.Bgra, PixelType.UnsignedByte);
				}

				// The faces are given in cube-map face order, so faces[i] is expected on
				// TextureCubeMapPositiveX + i, that is +X, -X, +Y, -Y, +Z, -Z.
				TextureCube cube = window.TextureManager.GetTextureCube(faces, "cube");

				for (int i = 0; i < 6; i++)
				{
					// ReadPixels binds the cube map as a whole but reads back the single face
					// target.
					byte[] pixel = ReadPixels(TextureTarget.TextureCubeMap, cube.TextureIndex, TextureTarget.TextureCubeMapPositiveX + i, 1);
					Assert.Equal(new[] { colors[i].B, colors[i].G, colors[i].R, colors[i].A }, pixel);
				}
			}
		}

		[Fact]
		public void TextDrawnOnGraphicsReachesTheTexture()
		{
			using (var window = NewWindow())
			{
				// A 1 by 1 texture with no file, whose Graphics draws on a bitmap that
				// UpdateFromBitmap uploads.
				Texture2D texture = window.TextureManager.GetTexture2D(null, "text", 1, 1, true, false, false, PixelInternalFormat.Rgba8, GLPixelFormat.Bgra, PixelType.UnsignedByte, false, false, 0);

				texture.Graphics.Clear(Color.FromArgb(255, 10, 20, 30));
				texture.UpdateFromBitmap();

				// The ARGB colour (255, 10, 20, 30) reads back in BGRA order as 30, 20, 10, 255.
				Assert.Equal(new byte[] { 30, 20, 10, 255 }, ReadPixels(TextureTarget.Texture2D, texture.TextureIndex, TextureTarget.Texture2D, 1));
			}
		}

		/// <summary>
		/// Debug stepping wraps at both ends, Remove deletes the texture and drops it from the
		/// stepping, and the debug view names the shown texture in the window title.
		/// </summary>
		[Fact]
		public void TextureManagerDebugStepping()
		{
			using (var window = NewWindow())
			{
				TextureManager manager = window.TextureManager;
				Texture2D a = manager.GetTexture2D(name: "a", width: 4, height: 4);
				Texture2D b = manager.GetTexture2D(name: "b", width: 4, height: 4);
				Texture2D c = manager.GetTexture2D(name: "c", width: 4, height: 4);
				ObjectCollection collection = new ObjectCollection { ActiveWindow = window };
				collection.Windows.Add(window);

				// Turning Debug on shows the first texture created, a.
				manager.Debug = true;
				Assert.Same(a, manager.DebugTexture);
				// Previous from the first texture wraps to the last, c. Two Next steps from c then
				// wrap past a to b.
				manager.Previous();
				Assert.Same(c, manager.DebugTexture);
				manager.Next();
				manager.Next();
				Assert.Same(b, manager.DebugTexture);

				// With debug on, drawing all textures titles the window with the shown texture's
				// name.
				collection.DrawAllTextures();
				Assert.Equal("b", window.Title);
				Assert.Equal(ErrorCode.NoError, GL.GetError());

				// The GL name is saved before Remove so GL.IsTexture can show afterwards that it
				// was deleted.
				int index = b.TextureIndex;
				manager.Remove(b);
				Assert.False(GL.IsTexture(index));
				// Removing the shown b moves the view on to c. Next from c then wraps to a, so b
				// has left the stepping.
				Assert.Same(c, manager.DebugTexture);
				manager.Next();
				Assert.Same(a, manager.DebugTexture);

				// Unloading the collection frees the textures still held by its window's manager.
				collection.Unload();
				Assert.False(GL.IsTexture(a.TextureIndex) || GL.IsTexture(c.TextureIndex));
			}
		}

		/// <summary>
		/// The lighting modes the demo gives its lit materials hold the Skybox bit that Material
		/// tests before binding the lighting cubes, and MaterialType.Normal binds the colour map.
		/// </summary>
		[Fact]
		public void DiffuseMaterialBindsLightingCubesAndColorMap()
		{
			using (var window = NewWindow())
			{
				TextureManager manager = window.TextureManager;
				Texture2D[] faces = new Texture2D[6];
				for (int i = 0; i < 6; i++)
				{
					// Six blank 1 by 1 faces are shared by both cubes; only the bindings matter.
					faces[i] = manager.GetTexture2D(name: "face", width: 1, height: 1);
				}
				Material material = new Material
				{
					LightingMode = LightingMode.DiffuseFresnel,
					MaterialType = MaterialType.Normal,
					ColorMap = manager.GetTexture2D(name: "color", width: 1, height: 1),
					SpecularLightingCube = manager.GetTextureCube(faces, "specular"),
					DiffuseLightingCube = manager.GetTextureCube(faces, "diffuse")
				};
				// The colour map is expected on its own bind index, unit 2, apart from the two
				// cubes on units 0 and 1.
				material.ColorMap.TextureBindIndex = TextureUnit.Texture2;

				// With no shader override, binding is expected to put the specular cube on unit 0,
				// the diffuse cube on unit 1 and the colour map on unit 2.
				material.BindMaterial(null);

				int binding;
				// Bindings are per texture unit, so each query first selects its unit.
				GL.ActiveTexture(TextureUnit.Texture0);
				GL.GetInteger(GetPName.TextureBindingCubeMap, out binding);
				Assert.Equal(material.SpecularLightingCube.TextureIndex, binding);
				GL.ActiveTexture(TextureUnit.Texture1);
				GL.GetInteger(GetPName.TextureBindingCubeMap, out binding);
				Assert.Equal(material.DiffuseLightingCube.TextureIndex, binding);
				GL.ActiveTexture(TextureUnit.Texture2);
				GL.GetInteger(GetPName.TextureBinding2D, out binding);
				Assert.Equal(material.ColorMap.TextureIndex, binding);
			}
		}

		/// <summary>
		/// A drawable whose members do nothing except count Update calls, for tests that need only
		/// naming, transforms and updates.
		/// </summary>
		private class NamedObject : DrawableObject
		{
			/// <summary>
			/// The number of Update calls so far.
			/// </summary>
			public int Updates;

			public NamedObject(ObjectCollection collection, string name) : base(collection) { Name = name; }
			public override void Draw(long frameCounter, long elapsedTime, Shader overrideShader = null, Material overrideMaterial = null) { }
			public override void DrawBoundingBox() { }
			public override void Load() { }
			public override void Unload() { }
			public override void Update(FrameEventArgs e) { Updates++; }
		}

		[Fact]
		public void ObjectCollectionFindsByNameAndUpdatesCamerasAndObjects()
		{
			ObjectCollection collection = new ObjectCollection();
			NamedObject lamp = new NamedObject(collection, "Lamp");
			NamedObject shaft = new NamedObject(collection, "Light shaft");
			collection.Objects.Add(lamp);
			collection.Objects.Add(shaft);
			// A third-person camera following shaft, with a 4 by 3 viewport.
			Camera camera = new Camera { CameraType = CameraType.ThirdPerson, ReferenceObject = shaft, Width = 4, Height = 3 };
			collection.Cameras.Add(camera);

			Assert.Same(shaft, collection.GetObjectByName("Light shaft"));
			Assert.Null(collection.GetObjectByName("Light source"));

			// The target moves to (10, 0, 0) before the update, so the camera has to follow it
			// within one UpdateAllCameras.
			shaft.MoveTo(new Vector4(10, 0, 0, 1));
			collection.UpdateAllCameras(new FrameEventArgs(0.1));
			collection.UpdateAllObjects(new FrameEventArgs(0.1));

			// A third-person camera at distance 5, pitch and yaw 0, sits 5 along +Z of its target
			// and looks down -Z.
			Assert.Equal(new Vector4(10, 0, 5, 1), camera.Origin);
			Assert.True((camera.ForwardVector + Vector3.UnitZ).Length < 1e-5f, camera.ForwardVector.ToString());
			// UpdateAllObjects updates each object exactly once.
			Assert.Equal(1, lamp.Updates);
			Assert.Equal(1, shaft.Updates);
		}

		[Fact]
		public void SpectatorAwayFromTheOriginLooksDownZWithAFiniteDefaultProjection()
		{
			Camera camera = new Camera { CameraType = CameraType.Spectator, Origin = new Vector4(10, 2, 0, 1), Width = 4, Height = 3 };

			// Refresh rebuilds the view and projection from the camera's settings.
			camera.Refresh();

			Assert.True((camera.ForwardVector + Vector3.UnitZ).Length < 1e-5f, camera.ForwardVector.ToString());
			Matrix4 projection = camera.ProjectionMatrix;
			// Only Width and Height are set, and every row of the projection built from the
			// remaining defaults must be finite.
			Assert.All(new[] { projection.Row0, projection.Row1, projection.Row2, projection.Row3 }, row => Assert.False(float.IsInfinity(row.Length) || float.IsNaN(row.Length), row.ToString()));
		}

		/// <summary>
		/// The origin stays where the model matrix puts the object through moves, scaling and
		/// rotation, so MoveTo lands on its destination.
		/// </summary>
		[Fact]
		public void OriginFollowsTheModelMatrix()
		{
			NamedObject box = new NamedObject(new ObjectCollection(), "Box");

			// Moves add up: (1, 2, 3) + (1, 0, 0) = (2, 2, 3).
			box.Move(new Vector3(1, 2, 3));
			box.Move(new Vector3(1, 0, 0));
			Assert.Equal(new Vector4(2, 2, 3, 1), box.Origin);
			// Scaling by 2 scales the translation too, so the origin goes from (2, 2, 3) to (4, 4,
			// 6).
			box.Scale(new Vector3(2, 2, 2));
			Assert.Equal(new Vector4(4, 4, 6, 1), box.Origin);
			box.Rotate(new Vector3(0, 90, 0));
			box.MoveTo(new Vector4(5, 5, 5, 1));

			// Row3 holds the translation in OpenTK's row-vector matrices. After a 90 degree yaw,
			// MoveTo must still place it at (5, 5, 5).
			Assert.True((box.GetModelMatrix().Row3 - new Vector4(5, 5, 5, 1)).Length < 1e-5f, box.GetModelMatrix().Row3.ToString());
		}

		/// <summary>
		/// Textures given to a framebuffer built for custom attachments are kept, and Bind sizes the
		/// viewport by them.
		/// </summary>
		[Fact]
		public void CustomFramebufferSizesTheViewportByItsTextures()
		{
			using (var window = NewWindow())
			{
				Texture2D texture = window.TextureManager.GetTexture2D(name: "attached", width: 4, height: 2);
				Framebuffer[] framebuffers = new Framebuffer[3];
				for (int i = 0; i < 3; i++)
				{
					// Three 8 by 8 framebuffers for custom attachments: one takes colour, one
					// takes depth, and one is given a stencil attachment.
					framebuffers[i] = window.FramebufferManager.GetFramebuffer("Custom " + i, 0, false, FramebufferType.CustomAttachments, 8, 8);
					framebuffers[i].Load();
				}

				// The setters attach to the bound framebuffer.
				framebuffers[0].Bind();
				framebuffers[0].ColorTexture = texture;
				framebuffers[1].Bind();
				framebuffers[1].DepthTexture = texture;
				// The stencil attachment is not implemented; it throws, keeping the texture.
				Assert.Throws<NotImplementedException>(() => framebuffers[2].AttachTexture(texture, FramebufferAttachment.StencilAttachment, true));

				Assert.Same(texture, framebuffers[0].ColorTexture);
				Assert.Same(texture, framebuffers[1].DepthTexture);
				foreach (Framebuffer framebuffer in framebuffers)
				{
					int[] viewport = new int[4];
					// The viewport is reset to 1 by 1 before each Bind, so a 4 by 2 read-back can
					// only come from Bind sizing it by the attached texture. That holds for all
					// three framebuffers, including the one whose stencil attach threw.
					GL.Viewport(0, 0, 1, 1);
					framebuffer.Bind();
					GL.GetInteger(GetPName.Viewport, viewport);
					Assert.Equal(new[] { 0, 0, 4, 2 }, viewport);
				}
				// Resizing the framebuffer that holds the texture as depth resizes the texture as
				// well, to a width of 6.
				framebuffers[1].Resize(6, 6);
				Assert.Equal(6, texture.Width);
			}
		}

		[Fact]
		public void LightRotateTurnsItsDirection()
		{
			Light light = new Light { SpotlightDirection = new Vector3(0, 0, 1), Origin = new Vector4(1, 2, 3, 1) };

			// A 90 degree rotation about Y turns +Z into +X and leaves the origin unchanged.
			light.Rotate(new Vector3(0, 90, 0));

			Assert.True((light.SpotlightDirection - new Vector3(1, 0, 0)).Length < 1e-5f, light.SpotlightDirection.ToString());
			Assert.Equal(new Vector4(1, 2, 3, 1), light.Origin);
		}
	}
}
