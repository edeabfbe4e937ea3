/*
 * Checks the SlimEngine graphics layer through an Engine that the tests dispose, using its
 * Graphics, Pool, Renderer and Form. Geometry tests read the floats written into vertex buffers
 * back out; layout tests compare each vertex struct with its flexible format and its declaration.
 * Other tests reset the device and check that pooled resources come back, that the renderer and
 * MyDevice skip values equal to the cached ones, and how the camera projects. The last ones cover
 * failures reported by the pool and by device creation.
 */
namespace SlimEngineTests
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	using SlimEngine;
	using SlimEngine.Vertex_Formats;
	using Xunit;

	public class EngineTests
	{
		/// <summary>
		/// The floats a geometry wrote into its vertex buffer.
		/// </summary>
		static float[] BufferFloats<T>(Geometry<T> geometry) where T : struct, IVertexType
		{
			// Offset and size 0 lock the whole buffer; it is read as consecutive 4-byte floats and
			// unlocked before the method returns.
			using (DataStream s = geometry.VertexBuffer.Lock(0, 0, LockFlags.None))
			using (BinaryReader r = new BinaryReader(s))
			{
				float[] f = new float[s.Length / 4];
				for (int i = 0; i < f.Length; i++) f[i] = r.ReadSingle();
				geometry.VertexBuffer.Unlock();
				return f;
			}
		}

		static void Near(Vector3 expected, Vector3 actual, float delta = 1e-4f)
		{
			Assert.True(SlimUtility.ApproxEquals(expected, actual, delta), "expected " + expected + ", got " + actual);
		}

		/// <summary>
		/// Run is true until three frames are done, and the third frame closes the form so that the
		/// framework's loop ends.
		/// </summary>
		class ThreeFrames : IApplication
		{
			public Form Form = new Form();
			public int Frames;
			public bool Terminated;

			public bool Init() { return true; }
			public bool Run { get { return Frames < 3; } }
			public void Terminate() { Terminated = true; }

			public void Frame()
			{
				// The Run check keeps frames after the third from being counted.
				if (Run && ++Frames == 3) Form.Close();
			}
		}

		[Fact]
		public void FrameworkRendersFramesWhileIdleUntilTheFormCloses()
		{
			ThreeFrames app = new ThreeFrames();
			// On its own thread, so that a loop that never yields fails the test instead of
			// hanging it.
			Thread runner = new Thread(() => new Framework(app.Form, app).Run()) { IsBackground = true };
			runner.Start();
			// Waits at most 10 s; a false result means that the loop did not finish.
			Assert.True(runner.Join(10000));
			Assert.Equal(3, app.Frames);
			Assert.True(app.Terminated);
		}

		[Fact]
		public void QuadAndRectangleWriteTheirStripIntoTheVertexBuffer()
		{
			using (Engine e = new Engine())
			{
				// Size 2 gives corners at ±1, drawn as two strip triangles.
				Geometry<PositionTextured> quad = e.Graphics.Factory.CreateQuad<PositionTextured>(2);
				Assert.Equal(PrimitiveType.TriangleStrip, quad.PrimitiveType);
				Assert.Equal(2, quad.PrimitiveCount);
				// x, y, z, u, v per vertex: bottom-left, top-left, bottom-right, top-right.
				Assert.Equal(new float[] { -1, -1, 0, 0, 1, -1, 1, 0, 0, 0, 1, -1, 0, 1, 1, 1, 1, 0, 1, 0 }, BufferFloats(quad));

				// Width 4 and height 2 put the last corner at (4, 2, 0); the repeat of 3 makes u
				// and v run from 0 to 3.
				PositionTextured[] corner = e.Graphics.Factory.CreateRectangleVertices<PositionTextured>(4, 2, 3, false, false);
				Assert.Equal(new Vector3(4, 2, 0), corner[3].Position);
				Assert.Equal(new[] { 0f, 3f }, new[] { corner[1].Tv, corner[2].Tv });
				Assert.Equal(3f, corner[3].Tu);

				// As a list, the strip's second triangle keeps its winding: 1, 3, 2.
				int[] list;
				GeometryFactory.StripToList(new[] { 0, 1, 2, 3 }, out list);
				Assert.Equal(new[] { 0, 1, 2, 1, 3, 2 }, list);
			}
		}

		/// <summary>
		/// The struct, its flexible format and its declaration describe one layout: the fields,
		/// named in declaration order, sit at the declared offsets, the format's size and the
		/// last element's end are the struct's size, and only a PositionRhw format is transformed.
		/// </summary>
		static void SameLayout<T>(params string[] fields) where T : struct, IVertexType
		{
			T vertex = new T();
			int size = Marshal.SizeOf(typeof(T)), f = (int)vertex.Format;
			// Format bytes: position 12 (16 with rhw), normal 12, diffuse 4, 8 per texture set.
			Assert.Equal(size, ((f & 0xE) == 0x4 ? 16 : (f & 0xE) == 0x2 ? 12 : 0) + ((f & 0x10) != 0 ? 12 : 0) + ((f & 0x40) != 0 ? 4 : 0) + 8 * ((f >> 8) & 0xF));
			VertexElement[] e = vertex.Elements;
			for (int i = 0; i < fields.Length; i++)
				Assert.Equal((int)Marshal.OffsetOf(typeof(T), fields[i]), e[i].Offset);
			// The table holds byte sizes by DeclarationType: 8 for Float2, 12 for Float3, 16 for
			// Float4 and 4 for Color, which covers the last elements used here.
			Assert.Equal(size, e[fields.Length - 1].Offset + new[] { 0, 8, 12, 16, 4 }[(int)e[fields.Length - 1].Type]);
			// Only a transformed position (0x4) may be declared as PositionTransformed.
			Assert.Equal((f & 0xE) == 0x4, e[0].Usage == DeclarationUsage.PositionTransformed);
		}

		[Fact]
		public void VertexAndMessageStructsHaveTheLayoutTheyDeclare()
		{
			SameLayout<PositionVertex>("position");
			SameLayout<PositionTextured>("position", "tu");
			SameLayout<PositionNormalTextured>("position", "normal", "tu");
			SameLayout<PositionRhwTextured>("position", "tu");
			SameLayout<PositionDiffuseVertex>("position", "diffuse");
			SameLayout<PositionDiffuseTextured>("position", "diffuse", "tu");
			SameLayout<PositionNormalDiffuseTextured>("position", "normal", "diffuse", "tu");
			Assert.Equal((Color4)Color.Red, new PositionDiffuseVertex(0, 0, 0, (Color4)Color.Red).Diffuse);

			// Win32 MSG: hwnd, a 32-bit message id, then wParam at the next pointer slot.
			Assert.Equal(2 * IntPtr.Size, (int)Marshal.OffsetOf(typeof(NativeMethods.Message), "wParam"));
		}

		[Fact]
		public void CylinderRunsOnceAroundAndRejectsFewerThanThreeEdges()
		{
			using (Engine e = new Engine())
			{
				// Four edges need 5 columns of 2 vertices, so 10 vertices; vertex 8 repeats vertex
				// 0 to close the ring. The radius is 1 and the translation lifts the bottom to y =
				// 1 and the top to y = 3, while u steps 0.25 per edge and ends at 1.
				PositionTextured[] v = e.Graphics.Factory.CreateCylinderVertices(2, 1, 4, Matrix.Translation(0, 1, 0), true);
				Assert.Equal(10, v.Length);
				Near(new Vector3(1, 1, 0), v[2].Position);
				Near(new Vector3(1, 3, 0), v[3].Position);
				Near(v[0].Position, v[8].Position);
				Assert.Equal(new[] { 0.25f, 1f, 1f }, new[] { v[2].Tu, v[9].Tu, v[9].Tv });

				Geometry<PositionTextured> open = e.Graphics.Factory.CreateOpenCylinder(2, 1, 4, Matrix.Identity, false);
				// Four edges make 8 triangles. At 5 floats per vertex, index 9 is the second
				// vertex's v coordinate, which is 2.
				Assert.Equal(8, open.PrimitiveCount);
				Assert.Equal(2f, BufferFloats(open)[9]);
				// Two edges cannot enclose anything and are refused.
				Assert.Throws<ArgumentException>(() => e.Graphics.Factory.CreateOpenCylinder(2, 1, 2, Matrix.Identity, true));
			}
		}

		[Fact]
		public void SkyboxHalfIsMovedThenScaled()
		{
			using (Engine e = new Engine())
			{
				// Ten triangles listed one by one; the expected first vertex is worked out in the
				// comment below.
				Geometry<PositionTextured> sky = e.Graphics.Factory.CreateSkyboxHalf(10, 1, 0.25f);
				Assert.Equal(PrimitiveType.TriangleList, sky.PrimitiveType);
				Assert.Equal(10, sky.PrimitiveCount);
				float[] f = BufferFloats(sky);
				// vertex 0: (-0.5, -0.25, 0.5) + (0, 1, 0), times 10; uv (2/3 + 0.001, 0.75)
				Assert.Equal(new[] { -5f, 7.5f, 5f }, new[] { f[0], f[1], f[2] });
				Assert.Equal(2f / 3f + 0.001f, f[3], 5);
				Assert.Equal(0.75f, f[4]);
			}
		}

		[Fact]
		public void BillboardTakesTheTextureAspectAndTurnsToTheCamera()
		{
			using (Engine e = new Engine())
			{
				// A 64×32 texture is twice as wide as high, so a size of 2 gives half extents of 1
				// by 0.5, with a depth of 0.01.
				DXTexture texture = e.Pool.LoadTexture(Engine.Png(64, 32, Color.White));
				Billboard b = e.Graphics.Factory.CreateBillboard(texture, 2, AlphaBlendState.None);
				Assert.Equal(new Vector3(1, 0.5f, 0.01f), b.BoundingBox.Maximum);

				b.Position = new Vector3(5, 0, 0);
				b.Color = Color.Red;
				e.Renderer.BackBuffer.Activate();
				e.Renderer.Begin();
				b.Render(e.Renderer);
				e.Renderer.End();
				// The camera sits at (0,0,-5): the billboard's forward axis points away from it.
				Near(new Vector3(5 + (float)Math.Sqrt(0.5), 0, (float)Math.Sqrt(0.5)), Vector3.TransformCoordinate(new Vector3(0, 0, 1), e.Renderer.World));
				Assert.Equal((Color4)Color.Red, ((EffectShader)b.Effect).GetParameter<Color4>("Color").Get());
			}
		}

		[Fact]
		public void ShaderParameterSendsItsFirstValueAndSendsAgainAfterAReset()
		{
			using (Engine e = new Engine())
			{
				EffectShader effect = e.Pool.CompileEffectFromMemory(ColoringPixelShader.Code, "coloring", null);
				ShaderParameter<Color4> color = effect.GetParameter<Color4>("Color");
				// A value the effect holds before the first Set, as from its source.
				effect.effect.SetValue(effect.effect.GetParameter(null, "Color"), new Color4(1, 1, 1, 1));
				color.Set(new Color4());
				Assert.Equal(new Color4(), color.Get());

				// The reset compiles the effect anew, without the value set before.
				color.Set((Color4)Color.Red);
				// After the reset, setting the same red again must reach the new effect, or Get
				// would not return red.
				e.Graphics.ResetDevice(320, 240);
				color.Set((Color4)Color.Red);
				Assert.Equal((Color4)Color.Red, color.Get());
			}
		}

		[Fact]
		public void PoolLoadsTexturesAndReloadsEverythingOnDeviceReset()
		{
			using (Engine e = new Engine())
			{
				DXTexture texture = e.Pool.LoadTexture(Engine.Png(64, 32, Color.Blue), true);
				Assert.Equal(new Size(64, 32), texture.Size);
				// Mipmapping asks for the whole chain, down to 1x1 at level 6.
				Assert.Equal(1, texture.Texture.GetLevelDescription(6).Width);
				Geometry<PositionTextured> quad = e.Graphics.Factory.CreateQuad<PositionTextured>(1);
				VertexBuffer before = quad.VertexBuffer;

				e.Graphics.ResetDevice(160, 120);

				Assert.Equal(new Size(160, 120), e.Renderer.GetBackbufferSize());
				Assert.Equal(160, e.Renderer.Device.Viewport.Width);
				Assert.NotNull(texture.Texture);
				Assert.Equal(new Size(64, 32), texture.Size);
				// The reset replaces the vertex buffer, and the quad's 4 vertices are filled
				// again.
				Assert.NotSame(before, quad.VertexBuffer);
				Assert.Equal(4, quad.UsedVertexCount);
			}
		}

		[Fact]
		public void RenderTargetIsClearedAndReadBackAsBitmap()
		{
			using (Engine e = new Engine())
			{
				RenderTarget rt = e.Pool.CreateRenderTarget(40, 30, true, MultisampleType.None, 0);
				rt.ActivateAndClear(Color.Orange);
				Assert.Equal(40, e.Renderer.Device.Viewport.Width);
				ScreenshotFacility screenshots = new ScreenshotFacility(e.Pool, e.Graphics.Device);
				using (Bitmap shot = screenshots.GetScreenshot(rt, ImageFileFormat.Png))
				{
					Assert.Equal(new Size(40, 30), shot.Size);
					// The centre pixel of the 40×30 target reads back as the clear colour.
					Assert.Equal(Color.Orange.ToArgb(), shot.GetPixel(20, 15).ToArgb());
				}

				e.Renderer.BackBuffer.ActivateAndClear(Color.Green);
				string file = Path.Combine(Path.GetTempPath(), "slimengine-test-shot.png");
				// Saves the current back buffer, which was just cleared to green.
				screenshots.SaveScreenshotToPngFile(file);
				using (Bitmap saved = new Bitmap(file))
					Assert.Equal(Color.Green.ToArgb(), saved.GetPixel(0, 0).ToArgb());
			}
		}

		[Fact]
		public void TextureTargetsUseTheirOwnViewportAndReleaseTheirSurface()
		{
			using (Engine e = new Engine())
			{
				// The 320x240 back buffer is current; the scene on a 64x64 texture takes its own viewport.
				Texture texture = new Texture(e.Graphics.Device, 64, 64, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
				// The texture target gets its own 64×64 viewport instead of the 320×240 back
				// buffer's, and Begin leaves no failed result.
				RTS rts = new RTS(e.Graphics.Device, texture, new RenderToSurface(), new Viewport { Width = 64, Height = 64, MaxZ = 1 });
				rts.Begin();
				Assert.False(Result.Last.IsFailure);
				rts.End();

				RenderTarget rt = e.Pool.CreateRenderTarget(40, 30, false, MultisampleType.None, 0);
				Surface surface = rt.Surface;
				rt.Dispose();
				// Disposing a render target also disposes its surface.
				Assert.True(surface.Disposed);
			}
		}

		[Fact]
		public void RendererCachesMatricesAndDeviceCachesStates()
		{
			using (Engine e = new Engine())
			{
				Renderer r = e.Renderer;
				MyDevice d = r.Device;
				r.World = Matrix.Translation(1, 2, 3);
				Assert.Equal(r.World * r.View * r.Projection, r.WorldViewProjection);
				Assert.Equal(Matrix.Translation(1, 2, 3), d.GetTransform(TransformState.World));

				// A value equal to the cached one does not reach the device.
				((Device)d).SetTransform(TransformState.View, Matrix.Identity);
				r.View = r.View;
				Assert.Equal(Matrix.Identity, d.GetTransform(TransformState.View));
				r.View = Matrix.Scaling(2, 2, 2);
				Assert.Equal(Matrix.Scaling(2, 2, 2), d.GetTransform(TransformState.View));

				// 2 is cached; 5 is set behind the cache, so the second 2 equals the cache, is
				// skipped, and the device still reads 5.
				d.SetRenderState(RenderState.PointSize, 2f);
				((Device)d).SetRenderState(RenderState.PointSize, 5f);
				d.SetRenderState(RenderState.PointSize, 2f);
				Assert.Equal(5f, d.GetRenderState<float>(RenderState.PointSize));

				// An equal element list from another declaration is not set again.
				VertexDeclaration first = new VertexDeclaration(d, PositionTextured.elements);
				d.VertexDeclaration = first;
				// A cloned array equal to the first one keeps the first declaration in place; a
				// different element list replaces it.
				d.VertexDeclaration = new VertexDeclaration(d, (VertexElement[])PositionTextured.elements.Clone());
				Assert.Same(first, ((Device)d).VertexDeclaration);
				d.VertexDeclaration = new VertexDeclaration(d, PositionVertex.elements);
				Assert.Equal(PositionVertex.elements, ((Device)d).VertexDeclaration.Elements);

				// A material set again after null is applied again.
				ComplexMaterial additive = new ComplexMaterial(null, new AlphaBlendState(true, Blend.One, Blend.One));
				r.SetMaterial(additive);
				r.SetMaterial(null);
				r.SetMaterial(additive);
				Assert.True(d.GetRenderState<bool>(RenderState.AlphaBlendEnable));
			}
		}

		[Fact]
		public void RendererAppliesStatesAndRefusesWhatItCannot()
		{
			using (Engine e = new Engine())
			{
				Renderer r = e.Renderer;
				PointSpriteState sprites = new PointSpriteState(true) { PointSize = 3 };
				r.SetState(sprites);
				Assert.True(r.Device.GetRenderState<bool>(RenderState.PointSpriteEnable));
				Assert.Equal(3f, r.Device.GetRenderState<float>(RenderState.PointSize));

				r.SetState(new AlphaBlendState(true, Blend.One, Blend.One));
				Assert.Equal(Blend.One, r.Device.GetRenderState<Blend>(RenderState.DestinationBlend));
				// A default AlphaBlendState is refused with ArgumentException, and enabling
				// lighting throws NotImplementedException, after which the device's Lighting state
				// reads true.
				Assert.Throws<ArgumentException>(() => r.SetState(new AlphaBlendState()));
				Assert.Throws<NotImplementedException>(() => r.SetState(new LightingState { Enabled = true }));
				Assert.True(r.Device.GetRenderState<bool>(RenderState.Lighting));
				Assert.Throws<ArgumentNullException>(() => new Renderer(null, e.Form, r.CurrentCamera));
			}
		}

		[Fact]
		public void CameraViewAndProjectionUnprojectTheViewportCentre()
		{
			using (Engine e = new Engine())
			{
				Camera c = e.Renderer.CurrentCamera;
				// The camera sits at (0, 0, -5), so its view puts the world origin 5 units ahead.
				Near(new Vector3(0, 0, 5), Vector3.TransformCoordinate(Vector3.Zero, c.GetView()));
				// A height of 0 gives the identity matrix instead of a projection.
				Assert.Equal(Matrix.Identity, c.GetProjection(320, 0));
				Matrix p = c.GetProjection(320, 240);
				// M22 / M11 is the aspect ratio, 320 / 240.
				Assert.Equal(320f / 240f, p.M22 / p.M11, 5);

				// The viewport centre at depth 0 lies on the near plane (2 units ahead), at depth 1
				// on the far plane.
				Near(new Vector3(0, 0, -3), e.Renderer.Unproject(new Vector3(160, 120, 0)), 1e-3f);
				Near(new Vector3(0, 0, 9995), e.Renderer.Unproject(new Vector3(160, 120, 1)), 5f);

				c.SetParameters(new Vector3(3, 0, 0), Vector3.Zero);
				e.Renderer.ApplyCamera();
				Near(new Vector3(1, 0, 0), c.Direction);
				// After ApplyCamera the renderer's View maps the world origin to 3 units along
				// view z.
				Near(new Vector3(0, 0, 3), Vector3.TransformCoordinate(Vector3.Zero, e.Renderer.View));
			}
		}

		[Fact]
		public void PoolReportsFailuresOfTheDeviceAndOfItsCallers()
		{
			using (Engine e = new Engine())
			{
				Assert.Throws<FileNotFoundException>(() => e.Pool.LoadTexture("missing.png"));
				// A width of 8193 is refused as too big, and a geometry of 30 million vertices
				// yields null instead of an exception.
				SlimException tooBig = Assert.Throws<SlimException>(() => e.Pool.LoadTexture(Engine.Png(8193, 1, Color.Red)));
				Assert.StartsWith("Texture too big", tooBig.Message);
				Assert.Null(e.Pool.CreateGeometry<PositionTextured>(30000000, Usage.None, PrimitiveType.TriangleList));

				// The source has one unmatched brace, so compiling it fails.
				Assert.ThrowsAny<Exception>(() => e.Pool.CompileEffectFromMemory("technique T { pass P0 { }", "broken", null));
				EffectShader effect = e.Pool.CompileEffectFromMemory(ColoringPixelShader.Code, "coloring", null);
				Assert.Throws<Exception>(() => effect.GetParameter<Color4>("Missing"));
				Assert.Throws<Exception>(() => effect.SetTechnique("Missing"));

				string errors;
				// An entry point not found in the source gives null, and the error text names it.
				Assert.Null(e.Pool.CompileVertexShader("float4 main() : POSITION { return 0; }", "other", "vs_2_0", out errors));
				Assert.Contains("other", errors);
				Assert.NotNull(e.Pool.CompileVertexShader("float4 main() : POSITION { return 0; }", "main", "vs_2_0", out errors));
			}
		}

		[Fact]
		public void DeviceCreationFailureAndMultisampleSearch()
		{
			using (Engine e = new Engine())
			{
				Assert.Equal(MultisampleType.FourSamples, MyDevice.GetMaximumMultisampleLevel(0, DeviceType.Hardware, new PresentParameters { BackBufferFormat = Format.X8R8G8B8 }));
				// ThrowOnError is turned on for this check and restored in the finally block.
				bool throwOnError = Configuration.ThrowOnError;
				Configuration.ThrowOnError = true;
				try
				{
					// A back buffer beyond the adapter's video memory fails every device setup.
					SlimException failure = Assert.Throws<SlimException>(() => new SlimGraphics(e.Form, true, false, false, Vector3.Zero,
						new Vector3(0, 0, 1), true, false, new Size(20000, 20000)));
					Assert.Contains("software processing would work: False", failure.Message);
				}
				finally
				{
					Configuration.ThrowOnError = throwOnError;
				}
			}
		}

		[Fact]
		public void DeviceIsCreatedWithoutDepthMultisampledAndInFullScreen()
		{
			using (Form form = new Form())
			{
				// Without a depth surface the back buffer has no stencil; the multisample search
				// checks the display format.
				SlimGraphics windowed = new SlimGraphics(form, true, true, false, Vector3.Zero, new Vector3(0, 0, 1), false, false, new Size(64, 48));
				Assert.False(windowed.Renderer.BackBuffer.HasStencil);
				Assert.Equal(MultisampleType.FourSamples, windowed.Device.PresentParameters.Multisample);
				windowed.Dispose();

				// Full screen needs a concrete back buffer format.
				SlimGraphics full = new SlimGraphics(form, false, false, false, Vector3.Zero, new Vector3(0, 0, 1), true, false, Size.Empty);
				Assert.Equal(Format.X8R8G8B8, full.Device.BackBufferFormat);
				full.Dispose();
			}
		}
	}
}
