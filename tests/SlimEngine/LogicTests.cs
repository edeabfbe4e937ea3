/*
 * Checks SlimEngine's time, math and packing helpers without a device. ManualTimer drives the
 * event planner and the child timers step by step, while GlobalTimer is checked against a real
 * sleep. Two small RK4PositionIntegrator subclasses, a fall and a spring, are compared with known
 * solutions. The atlas test packs coloured bitmaps and checks where each one landed.
 */
namespace SlimEngineTests
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using SlimDX;
	using SlimEngine;
	using Xunit;

	public class LogicTests
	{
		[Fact]
		public void PlannerFiresPeriodicEventsAfterEachIntervalAndSingleEventsFromTheirTimeOn()
		{
			ManualTimer timer = new ManualTimer();
			EventPlanner planner = new EventPlanner(timer);
			List<float> periodic = new List<float>(), single = new List<float>();
			planner.AddPeriodicEvent(() => periodic.Add(timer.FrameTimestamp), 1);
			planner.AddSingleEvent(() => single.Add(timer.FrameTimestamp), 2);
			// Frames at 0, 0.5, …, 3 s. The periodic event runs at 0, skips 1.0 (exactly one
			// second later), runs at 1.5, skips 2.5 and runs at 3.0; the single event runs at
			// every frame from 2 s on.
			for (int i = 0; i < 7; i++)
			{
				planner.Frame();
				timer.ManualAdvance(0.5f);
			}
			// More than one second must pass after a run: 1.0 is too early, 1.5 is not.
			Assert.Equal(new[] { 0f, 1.5f, 3f }, periodic);
			Assert.Equal(new[] { 2f, 2.5f, 3f }, single);
		}

		[Fact]
		public void ChildTimersShiftAndScaleTheirParentsTime()
		{
			ManualTimer manual = new ManualTimer();
			manual.ManualAdvance(10);
			ITimer child = manual.CreateChild(2, 1);
			manual.ManualAdvance(0.5f);
			Assert.Equal(3f, child.FrameTimestamp);
			// The parent advanced 0.5 while the scale is 2, so the child's frame time is 1.
			Assert.Equal(1f, child.FrameTime);
			((SlimEngine.Timer)child).ChangeOffset(2);
			Assert.Equal(7f, child.CurrentTimeExact);
			Assert.Equal(2f, child.CreateChild(0.5, 4).FrameTimestamp);

			GlobalTimer global = new GlobalTimer();
			// The first frame after about 30 ms has a timestamp equal to its frame time, so
			// GlobalTimer counts from its construction.
			Thread.Sleep(30);
			global.Frame();
			Assert.InRange(global.FrameTime, 0.02f, 1f);
			Assert.Equal(global.FrameTime, global.FrameTimestamp, 4);
			Assert.True(global.CurrentTimeExact >= global.FrameTimestamp);
		}

		[Fact]
		public void MyMathValues()
		{
			// 2.5 is a quarter of the way from 0 to 10, so it maps to 25 on 0 to 100.
			Assert.Equal(25f, MyMath.Lerp(0, 0, 10, 100, 2.5f));
			// Inputs below 0 and above 1 clamp to the ends, and 0.5 gives the midpoint, 5.
			Assert.Equal(new[] { 0f, 5f, 10f }, new[] { MyMath.SmoothStep(0, 10, -1), MyMath.SmoothStep(0, 10, 0.5f), MyMath.SmoothStep(0, 10, 2) });
			Assert.Equal((float)Math.PI / 2, MyMath.SignedAngleBetween(new Vector2(1, 0), new Vector2(0, 1)), 5);
			// Y is dropped: (0, 5, 1) becomes (0, 1) in XZ, a quarter turn from (1, 0), here -π/2.
			Assert.Equal(-(float)Math.PI / 2, MyMath.Signed2DAngleBetweenXZ(new Vector3(0, 5, 1), new Vector3(1, 0, 0)), 5);
			// A zero-length vector gives 0 rather than NaN.
			Assert.Equal(0f, MyMath.AngleBetween(Vector3.Zero, new Vector3(1, 0, 0)));
			// Rounding puts the cosine of (1,1,0) with itself just above 1.
			Assert.Equal(new[] { 0f, (float)Math.PI }, new[] { MyMath.AngleBetween(new Vector3(1, 1, 0), new Vector3(1, 1, 0)), MyMath.AngleBetween(new Vector3(1, 1, 0), new Vector3(-1, -1, 0)) });
			Vector3 polar;
			MyMath.PolarToCartesian((float)Math.PI / 2, 0, 2, out polar);
			Assert.True(SlimUtility.ApproxEquals(new Vector3(2, 0, 0), polar, 1e-5f));
			// The mean of 1 to 5 is 3 and the squared deviations sum to 10; 10 / (5 - 1) = 2.5. A
			// single value gives 0.
			Assert.Equal(Math.Sqrt(2.5), MyMath.StandardDeviation(new List<double> { 1, 2, 3, 4, 5 }), 10);
			Assert.Equal(0, MyMath.StandardDeviation(new List<double> { 7 }));

			// The rotation between two vectors turns the first onto the second.
			Vector3 a = new Vector3(1, 2, 0), b = new Vector3(0, 1, 2);
			Matrix rotation;
			MyMath.GetRotationMatrix(a, b, out rotation);
			Assert.True(SlimUtility.ApproxEquals(b, Vector3.TransformCoordinate(a, rotation), 1e-5f));
		}

		[Fact]
		public void RandomRingLiesAboutTheHorizontalPlane()
		{
			for (int i = 0; i < 20; i++)
			{
				Vector3 v;
				// The result must lie within 0.1 rad of the horizontal plane, so |y| ≤ length ×
				// sin 0.1.
				MyRandom.GetVector3WithinRadius(1, 2, 0.1f, out v);
				Assert.InRange(Math.Abs(v.Y), 0, v.Length() * Math.Sin(0.1) + 1e-5);
			}
		}

		/// <summary>
		/// Acceleration -x from x = 1 at rest, so x(t) = cos t.
		/// </summary>
		class Spring : RK4PositionIntegrator
		{
			public Spring() : base(new Vector3(1, 0, 0), Vector3.Zero) { }

			public override Vector3Double GetAcceleration(ref State state, double timeStep)
			{
				return state.Position * -1;
			}
		}

		/// <summary>
		/// Constant gravity of -10 in y with a starting velocity of 1 along x.
		/// </summary>
		class Fall : RK4PositionIntegrator
		{
			public Fall() : base(Vector3.Zero, new Vector3(1, 0, 0)) { }

			public override Vector3Double GetAcceleration(ref State state, double timeStep)
			{
				return new Vector3Double(0, -10, 0);
			}
		}

		[Fact]
		public void RK4IntegratesFallAndSpringToFourthOrder()
		{
			Fall fall = new Fall();
			// After 0.5 s: x = 0.5 and y = -10 × 0.5² / 2 = -1.25, with velocity (1, -5).
			fall.Update(0.5);
			Assert.Equal(0.5, fall.ElapsedSimulationTime, 10);
			Assert.True(SlimUtility.ApproxEquals(new Vector3(0.5f, -1.25f, 0), fall.CurrentPosition, 1e-5f));
			Assert.True(SlimUtility.ApproxEquals(new Vector3(1, -5, 0), fall.CurrentVelocity, 1e-5f));
			Assert.Equal(1f, fall.DirectionVector.Length(), 5);

			// x'' = -x from x = 1: x(t) = cos t. Seven substeps of 1/7 keep the error near 1e-6.
			Spring spring = new Spring();
			spring.Update(1);
			Assert.Equal(Math.Cos(1), spring.CurrentPosition.X, 5);
			Assert.Equal(-Math.Sin(1), spring.CurrentVelocity.X, 5);
		}

		static TextureAtlasGenerator.InsertedImage Image(int width, int height, Color color)
		{
			Bitmap b = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(b))
				g.Clear(color);
			// Each image is named after its colour, so the test recovers the expected pixel colour
			// from the file name.
			return new TextureAtlasGenerator.InsertedImage(b, color.Name + ".png", 1, 1);
		}

		[Fact]
		public void AtlasPacksImagesWithoutOverlapAndRefusesTooLargeOnes()
		{
			List<TextureAtlasGenerator.InsertedImage> images = new List<TextureAtlasGenerator.InsertedImage>
			{
				Image(32, 32, Color.Red), Image(64, 64, Color.Lime), Image(32, 16, Color.Blue), Image(32, 32, Color.Yellow)
			};
			Image atlas;
			TextureAtlasGenerator.Error error;
			// Within a limit of 128×128, the four images fit into 96×96.
			TextureAtlasGenerator.Node tree = TextureAtlasGenerator.Pack(images, new Size(128, 128), out atlas, out error);
			Assert.Equal(TextureAtlasGenerator.Error.OK, error);
			Assert.Equal(new Size(96, 96), atlas.Size);

			List<Rectangle> placed = new List<Rectangle>();
			foreach (TextureAtlasGenerator.Node n in tree.GetAllNodesFlat())
			{
				// Each placed node is as large as its image, overlaps no earlier one, and holds
				// that image's colour just inside its corner.
				if (!n.ContainsImage) continue;
				Assert.Equal(n.ImageSize, n.rect.Size);
				Assert.DoesNotContain(placed, r => r.IntersectsWith(n.rect));
				placed.Add(n.rect);
				Color expected = Color.FromName(n.ImageFilename.Replace(".png", ""));
				Assert.Equal(expected.ToArgb(), ((Bitmap)atlas).GetPixel(n.rect.X + 1, n.rect.Y + 1).ToArgb());
			}
			Assert.Equal(4, placed.Count);

			// An image 200 wide exceeds the 128 limit, so packing returns null with AtlasTooLarge.
			images.Add(Image(200, 8, Color.Black));
			Assert.Null(TextureAtlasGenerator.Pack(images, new Size(128, 128), out atlas, out error));
			Assert.Equal(TextureAtlasGenerator.Error.AtlasTooLarge, error);
		}
	}
}
