using Lighthouse.Window;
using Nostalgia.Enumerations;
using Nostalgia.Objects.SceneObjects;
using OpenTK;
using Xunit;

namespace Tests.Lighthouse
{
	public class CameraPathTests
	{
		private static void Near(Vector4 expected, Vector4 actual)
		{
			Assert.True((expected - actual).Length < 1e-3f, expected + " expected, camera at " + actual);
		}

		[Fact]
		public void TourHoldsGlidesHandsOverAndEnds()
		{
			Camera camera = new Camera { CameraType = CameraType.Spectator, CameraProjectionType = CameraProjectionType.Perspective
			                             , Width = 800, Height = 600, Origin = new Vector4(0.0f, 4.5f, 5.0f, 1.0f) };
			CameraPath path = new CameraPath(camera);
			Vector4 first = new Vector4(-33.08794f, 4.074f, 14.39489f, 1f), second = new Vector4(-29.09078f, 4.178164f, -16.28762f, 1f);
			Near(first, camera.Origin);

			// The first pose holds for 10 s and leaves the camera where the keys move it.
			camera.Origin = first + Vector4.UnitY;
			Assert.True(path.Update(new FrameEventArgs(9.5)));
			Near(first + Vector4.UnitY, camera.Origin);
			// At 10 s the second leg takes over from the first pose and glides 12 s: midway after 6 s.
			Assert.True(path.Update(new FrameEventArgs(0.5)));
			Near(first, camera.Origin);
			Assert.True(path.Update(new FrameEventArgs(6.0)));
			Near((first + second) / 2.0f, camera.Origin);
			Assert.Equal((1.188281f + 2.170313f) / 2.0f, camera.Yaw, 4);
			Assert.Equal((-0.002929688f + 0.04980469f) / 2.0f, camera.Pitch, 4);

			// The rest of the tour is 6 s of this leg and 133.5 s more; the last glide's final step is
			// held through the last pose's 14 s (28 frames), then Update ends the tour.
			int frames = 1;
			Vector4[] origins = new Vector4[300];
			while (path.Update(new FrameEventArgs(0.5)) && frames < origins.Length)
			{
				origins[frames++] = camera.Origin;
			}
			Assert.Equal(279, frames);
			for (int i = frames - 29; i < frames; i++)
			{
				Assert.Equal(origins[frames - 29], origins[i]);
			}
			Assert.NotEqual(origins[frames - 30], origins[frames - 29]);
		}
	}
}
