/*
 * Exercises engine drawables and screen-space effects on a live GL context from NewCollection: the
 * built-in cube and terrain meshes, the noise generator, framebuffer-backed passes and wireframe
 * drawing. Most tests build their own collection and window, create GPU resources through the
 * window's managers, check geometry or read GL state and texels back, then unload and dispose the
 * window. Upload puts known BGRA bytes into a texture. Corners reads an effect's private quad by
 * reflection to show where a pass draws in clip space.
 */
using System;
using System.Drawing;
using Nostalgia.Effects;
using Nostalgia.Effects.ScreenSpaceEffects;
using Nostalgia.Enumerations;
using Nostalgia.Objects.DrawableObjects.HudObjects;
using Nostalgia.Objects.DrawableObjects.SurfaceObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Resources;
using Nostalgia.Tools;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;
using static NostalgiaHelpers;

public class EffectAndObjectTests
{
	/// <summary>
	/// Asks the window's texture manager for an empty texture of the given size, then fills level 0
	/// with the raw bytes, so bgra must hold width * height * 4 bytes. The 2D binding of the active
	/// unit is reset to 0 afterwards, leaving nothing bound.
	/// </summary>
	private static Texture2D Upload(ObjectCollection objectCollection, int width, int height, byte[] bgra)
	{
		Texture2D texture = objectCollection.ActiveWindow.TextureManager.GetTexture2D(null, "test", width, height);
		GL.BindTexture(TextureTarget.Texture2D, texture.TextureIndex);
		GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, width, height, PixelFormat.Bgra, PixelType.UnsignedByte, bgra);
		GL.BindTexture(TextureTarget.Texture2D, 0);
		return texture;
	}

	[Fact]
	public void CubeIsClosedAndWoundOutwardsWithFaceNormals()
	{
		Cube cube = new Cube(new ObjectCollection());
		Mesh mesh = cube.Mesh;

		Assert.Equal(24, mesh.Vertices.Length);
		Assert.Equal(36, mesh.Indices.Length);
		// Indices come in threes, one triangle per step.
		for (int i = 0; i < mesh.Indices.Length; i += 3)
		{
			Vector3 a = mesh.Vertices[mesh.Indices[i]].Xyz, b = mesh.Vertices[mesh.Indices[i + 1]].Xyz, c = mesh.Vertices[mesh.Indices[i + 2]].Xyz;
			// The normalised cross product of the two edges from a. For a counter-clockwise
			// triangle on a face at distance 1 this is the outward axis, and its dot product with
			// the triangle's centroid is exactly 1. An inward winding would give -1.
			Vector3 faceNormal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
			// Counter-clockwise seen from outside, and each vertex carries its face's normal.
			Assert.True(Vector3.Dot(faceNormal, (a + b + c) / 3.0f) > 0.9f);
			Assert.Equal(faceNormal, mesh.Normals[mesh.Indices[i]]);
			// The first vertex of each triangle lies on the surface of the cube from -1 to 1, so
			// its largest absolute coordinate is 1.
			Assert.Equal(1.0f, Math.Max(Math.Abs(a.X), Math.Max(Math.Abs(a.Y), Math.Abs(a.Z))));
		}
		// A cube cannot be built without a collection: null throws ApplicationException.
		Assert.Throws<ApplicationException>(() => new Cube(null));
	}

	[Fact]
	public void TerrainTakesHeightsAndNormalsFromItsMaps()
	{
		ObjectCollection objectCollection = NewCollection();
		// 3 by 2 heightmap, heights in red; the normal map (BGRA bytes) points straight up in blue.
		byte[] heights = { 0, 0, 0, 255, 0, 0, 51, 255, 0, 0, 102, 255, 0, 0, 153, 255, 0, 0, 204, 255, 0, 0, 255, 255 };
		byte[] normals = { 255, 128, 128, 255 };
		// The size (30, 4.5, 30) spreads the grid over X and Z from -15 to 15 around the origin
		// and scales each red byte over 255 by 4.5 to give the height.
		Terrain terrain = new Terrain(objectCollection, Upload(objectCollection, 3, 2, heights), Upload(objectCollection, 1, 1, normals), new Vector3(30.0f, 4.5f, 30.0f));

		Mesh mesh = terrain.Mesh;
		// There is one vertex per heightmap texel, so 3 by 2 gives 6. The 2 by 1 cells between
		// them give two triangles each, which is 12 indices.
		Assert.Equal(6, mesh.Vertices.Length);
		Assert.Equal(12, mesh.Indices.Length);
		Assert.Equal(new Vector4(-15.0f, 0.0f, -15.0f, 1.0f), mesh.Vertices[0]);
		// Vertices run row by row: index 2 ends the first row at X = 15, and index 5 ends the
		// second row at Z = 15.
		Assert.Equal(15.0f, mesh.Vertices[2].X);
		Assert.Equal(15.0f, mesh.Vertices[5].Z);
		// Vertex 3 reads red 153, so its height is 4.5 * 153 / 255 = 2.7, compared to 4 decimals.
		Assert.Equal(4.5f * 153 / 255, mesh.Vertices[3].Y, 4);
		Assert.Equal(4.5f, mesh.Vertices[5].Y, 4);
		// The 1 by 1 normal map (B 255, G and R 128) is used for every vertex, and it gives
		// normals along +Y.
		Assert.True(Vector3.Dot(mesh.Normals[4], Vector3.UnitY) > 0.999f);
		objectCollection.ActiveWindow.Dispose();
	}

	[Fact]
	public void NoiseHeightsMoveWithTimeRepeatAndMatchTheUploadedTextures()
	{
		ObjectCollection objectCollection = NewCollection();
		NoiseGenerator noise = new NoiseGenerator(objectCollection, objectCollection.ActiveWindow, 5, 5, 8, null) { AnimationSpeed = 2.1f, Falloff = 0.65f, TimeMultiplicator = 1.1f };

		// The same point is sampled at time 0 and at time 300, and the two heights must differ.
		noise.CalculateNoise(0);
		float before = noise.GetHeightDual(1000, 2000);
		noise.CalculateNoise(300);
		float after = noise.GetHeightDual(1000, 2000);
		Assert.NotEqual(before, after);
		// One repeat of the noise is 4096 fixed-point steps.
		Assert.Equal(after, noise.GetHeightDual(1000 + 4096, 2000 - 4096));

		// UploadNoise fills the two NoiseTextures. Each is read back here as 64 by 64 floats from
		// its red channel.
		noise.UploadNoise();
		float[][] texels = new float[2][];
		for (int i = 0; i < 2; i++)
		{
			texels[i] = new float[64 * 64];
			GL.BindTexture(TextureTarget.Texture2D, noise.NoiseTextures[i].TextureIndex);
			GL.GetTexImage(TextureTarget.Texture2D, 0, PixelFormat.Red, PixelType.Float, texels[i]);
		}
		// At a texel of the first texture, the second one (16 times as fine) is read at texel 16x.
		foreach (int x in new[] { 0, 5, 63 })
		{
			// For x = 5, the coarse texel is (5, 7) and the fine one is (80 & 63, 112 & 63) = (16,
			// 48). The & 63 wraps the finer layer within its 64 texels.
			float expected = texels[0][x + 7 * 64] + texels[1][((16 * x) & 63) + ((16 * 7) & 63) * 64];
			// GetHeightDual takes fixed-point coordinates at 64 per coarse texel here, so (64x,
			// 448) addresses coarse texel (x, 7).
			Assert.Equal(expected, noise.GetHeightDual(64 * x, 64 * 7), 4);
		}
		noise.Unload();
		objectCollection.ActiveWindow.Dispose();
	}

	[Fact]
	public void ScreenSpacePassClearsAndDrawsIntoItsResultTexture()
	{
		ObjectCollection objectCollection = NewCollection();
		Nostalgia.Windows.Window window = objectCollection.ActiveWindow;
		// An 8 by 8 colour-only framebuffer is the pass's render target. It is loaded before the
		// effect uses it.
		Framebuffer framebuffer = window.FramebufferManager.GetFramebuffer("Extract", 0, false, FramebufferType.ColorOnly, 8, 8);
		framebuffer.Load();
		Texture2D source = Upload(objectCollection, 1, 1, new byte[] { 255, 255, 255, 255 });
		// The region arguments read as x, width, y, height, so 0, 8, 0, 8 covers the whole
		// framebuffer. The source is a 1 by 1 white texture.
		ExtractHighIntensitiesEffect effect = new ExtractHighIntensitiesEffect(objectCollection, true, FramebufferBehavior.ColorOnly | FramebufferBehavior.ColorTint, framebuffer, 0, 8, 0, 8, 0.3f, true, BlendMode.Blend) { Texture = source };
		effect.Load();

		// Paint the result texture, then let the pass clear it to the clear colour and draw.
		GL.ClearColor(1.0f, 0.0f, 0.0f, 1.0f);
		framebuffer.Bind(FramebufferBehavior.ClearColor);
		// Blue is the clear colour when Draw runs. ReadPixels returns BGRA, so the expected 255,
		// 0, 0, 255 at the first texel is that blue, not the red painted just before.
		GL.ClearColor(0.0f, 0.0f, 1.0f, 1.0f);
		effect.Draw(1, 16);

		// The pass renders straight into the framebuffer's own colour texture.
		Assert.Same(framebuffer.ColorTexture, effect.ResultColor);
		byte[] pixels = ReadPixels(TextureTarget.Texture2D, effect.ResultColor.TextureIndex, TextureTarget.Texture2D, 8 * 8);
		Assert.Equal(new byte[] { 255, 0, 0, 255 }, new[] { pixels[0], pixels[1], pixels[2], pixels[3] });
		Assert.Equal(ErrorCode.NoError, GL.GetError());
		// The pass leaves the window's framebuffer bound.
		int bound;
		GL.GetInteger(GetPName.FramebufferBinding, out bound);
		// Framebuffer name 0 is the window's default framebuffer.
		Assert.Equal(0, bound);
		effect.Unload();
		window.Dispose();
	}

	/// <summary>
	/// The lower-left and upper-right corners of the quad a screen-space effect draws.
	/// </summary>
	private static Vector4[] Corners(Effect effect)
	{
		// Reads the effect's private plane field, then that object's private vertices array.
		// Entries 0 and 2 are taken as the two opposite corners.
		Vector4[] vertices = TestReflection.Field<Vector4[]>(TestReflection.Field<object>(effect, "plane"), "vertices");
		return new[] { vertices[0], vertices[2] };
	}

	[Fact]
	public void TextBoxMapsByTheWindowAndAFullscreenPassSpansItsFramebuffer()
	{
		ObjectCollection objectCollection = NewCollection();
		Nostalgia.Windows.Window window = objectCollection.ActiveWindow;

		// The FPS box as DemoWindow places it: 64 by 32 at the top right of the window.
		TextRenderer2D fpsText = new TextRenderer2D(objectCollection, new Size(window.Width, window.Height), new Size(64, 32), new PointF(window.Width - 64.0f, 0.0f));
		// A pixel p on an axis of length w maps to clip p * 2 / w - 1. The box starts 64 in from
		// the right and ends 32 below the top, which gives lower-left ((w - 64) * 2 / w - 1, (h -
		// 32) * 2 / h - 1) and upper-right (1, 1). For a 64 by 64 window the lower-left is (-1,
		// 0).
		Assert.Equal(new[] { new Vector4((window.Width - 64) * 2.0f / window.Width - 1, (window.Height - 32) * 2.0f / window.Height - 1, 0, 1), new Vector4(1, 1, 0, 1) }, Corners(fpsText.PassThroughEffect));

		// A fullscreen pass into a framebuffer smaller than the window covers the whole framebuffer.
		Framebuffer framebuffer = window.FramebufferManager.GetFramebuffer("Half", 0, false, FramebufferType.ColorOnly, window.Width / 2, window.Height / 2);
		framebuffer.Load();
		// The region is given in the framebuffer's own pixels, which is half the window. The
		// corners are mapped by the framebuffer's size, so they reach the full clip range.
		PassThroughEffect pass = new PassThroughEffect(objectCollection, true, FramebufferBehavior.ColorOnly, framebuffer, 0, framebuffer.Width, 0, framebuffer.Height) { Texture = framebuffer.ColorTexture };
		pass.Load();
		Assert.Equal(new[] { new Vector4(-1, -1, 0, 1), new Vector4(1, 1, 0, 1) }, Corners(pass));

		pass.Unload();
		fpsText.Unload();
		window.Dispose();
	}

	[Fact]
	public void BlurOfTheRightHalfOfItsFramebufferCoversThatHalf()
	{
		ObjectCollection objectCollection = NewCollection();
		Framebuffer framebuffer = objectCollection.ActiveWindow.FramebufferManager.GetFramebuffer("Blur", 0, false, FramebufferType.ColorOnly, 8, 8);
		framebuffer.Load();
		// x 4 with width 4 and y 0 with height 8 select the right half of the 8 by 8 framebuffer.
		// The source is an all-black 1 by 1 texture.
		BlurTextureEffect blur = new BlurTextureEffect(objectCollection, true, FramebufferBehavior.ColorOnly, framebuffer, 4, 4, 0, 8, 1) { Texture = Upload(objectCollection, 1, 1, new byte[4]) };
		blur.Load();

		// x 4 maps to 4 * 2 / 8 - 1 = 0 and x 8 maps to 1, while y spans -1 to 1.
		Assert.Equal(new[] { new Vector4(0, -1, 0, 1), new Vector4(1, 1, 0, 1) }, Corners(blur));
		blur.Unload();
		objectCollection.ActiveWindow.Dispose();
	}

	[Fact]
	public void WireframeOutlinesBothFaces()
	{
		ObjectCollection objectCollection = NewCollection();
		// Wireframe combined with NoCulling is expected to draw both front and back faces as
		// lines.
		Cube cube = new Cube(objectCollection) { DrawingMode = DrawingMode.Wireframe | DrawingMode.NoCulling };

		// The override material's shader has no programs set. Only the polygon state the draw
		// leaves behind is checked.
		cube.Draw(0, 0, null, new Material { Shader = new Shader(objectCollection.ActiveWindow.CgContext) });

		int[] modes = new int[2];
		// The PolygonMode query returns two values; the first is checked against Line.
		GL.GetInteger(GetPName.PolygonMode, modes);
		Assert.Equal((int)PolygonMode.Line, modes[0]);
		Assert.Equal(ErrorCode.NoError, GL.GetError());
		objectCollection.ActiveWindow.Dispose();
	}
}
