using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Lighthouse.Window;
using Nostalgia.Effects.ScreenSpaceEffects;
using Nostalgia.Enumerations;
using Nostalgia.Objects.DrawableObjects.SurfaceObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Objects.SceneObjects;
using Nostalgia.Windows;
using OpenTK;
using OpenTK.Input;
using Xunit;
using NostalgiaWindow = Nostalgia.Windows.Window;
using static TestReflection;

namespace Tests.Lighthouse
{
	/// <summary>
	/// Runs DemoWindow's constructor as Program.Main does: a timer fills in and clicks the settings
	/// dialog, and handlers hooked on the running window press keys the way OpenTK records them.
	/// </summary>
	public class DemoWindowTests
	{
		private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>
		/// Runs the constructor on this thread: the dialog is clicked Run with the given settings, or
		/// closed when size is null. onUpdate is hooked on the window's UpdateFrame, ahead of the
		/// demo's own; what it throws ends the window and is thrown here.
		/// </summary>
		private static DemoWindow Start(string size, int quality, Action<DemoWindow, NostalgiaWindow> onUpdate)
		{
			DemoWindow demo = (DemoWindow)FormatterServices.GetUninitializedObject(typeof(DemoWindow));
			Exception failure = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				SettingsWindow settings = Application.OpenForms.OfType<SettingsWindow>().FirstOrDefault(f => f.Visible);
				if (settings == null)
				{
					return;
				}
				timer.Stop();
				if (size == null)
				{
					settings.Close();
					return;
				}
				Field<ComboBox>(settings, "resolutionCombobox").SelectedItem = size;
				Field<NumericUpDown>(settings, "qualitySpinner").Value = quality;
				Field<Button>(settings, "runButton").PerformClick();
			};
			timer.Start();
			if (size != null)
			{
				new Thread(() =>
				{
					ObjectCollection collection;
					while ((collection = Field<ObjectCollection>(demo, "objectCollection")) == null || collection.ActiveWindow == null)
					{
						Thread.Sleep(10);
					}
					NostalgiaWindow window = collection.ActiveWindow;
					window.UpdateFrame += (sender, e) =>
					{
						try
						{
							onUpdate(demo, window);
						}
						catch (Exception exception)
						{
							failure = failure ?? exception;
							window.Exit();
						}
					};
				}) { IsBackground = true }.Start();
			}
			typeof(DemoWindow).GetConstructor(Private, null, Type.EmptyTypes, null).Invoke(demo, null);
			timer.Dispose();
			if (failure != null)
			{
				throw new Exception("In the demo's update", failure);
			}
			return demo;
		}

		/// <summary>
		/// A keyboard state with the given keys down, built as OpenTK's drivers build one.
		/// </summary>
		private static object State(params Key[] keys)
		{
			object state = new KeyboardState();
			foreach (Key key in keys)
			{
				typeof(KeyboardState).GetProperty("Item", new[] { typeof(Key) }).GetSetMethod(true).Invoke(state, new object[] { key, true });
			}
			return state;
		}

		[Fact]
		public void CancelledSettingsEndTheStartAtOnce()
		{
			DemoWindow demo = Start(null, 0, null);
			Assert.Null(Field<ObjectCollection>(demo, "objectCollection"));
		}

		[Theory]
		[InlineData(0, "TranslucentMeshFragmentShader", "PolygonalLightShaftFragmentShader", 4, 1, 1)]
		[InlineData(3, "TranslucentMeshMSFragmentShader", "PolygonalLightShaftMSFragmentShader", 3, 3, 8)]
		public void SettingsReachTheScene(int quality, string translucent, string lightShaft, int highIntensityPasses, int polygonalPasses, int shadowSamples)
		{
			object[] seen = null;
			Start("800 x 600", quality, (demo, window) =>
			{
				ObjectCollection collection = Field<ObjectCollection>(demo, "objectCollection");
				seen = new object[] { window.Width, window.Height, Field<int>(demo, "quality"), collection.Lights[0].ShadowSamples }
					.Concat(Field<AssimpObject>(demo, "frame").Meshes.Concat(((AssimpObject)collection.GetObjectByName("Light shaft")).Meshes)
						.Select(mesh => Field<string>(mesh.Material.Shader, "fragmentShaderEntryFunction")).Distinct())
					.Concat(collection.OffScreenEffects.OfType<BlurTextureEffect>().Select(effect => effect.Name + ": " + Field<int>(effect, "passes")))
					.ToArray();
				window.Exit();
			});
			Assert.Equal(new object[] { 800, 600, quality, shadowSamples, translucent, lightShaft, "Blur high intensities effect: " + highIntensityPasses
			                            , "Blur light shafts effect: 2", "Blur polygonal lights effect: " + polygonalPasses }, seen);
		}

		[Fact]
		public void KeysAndMouseMoveTheCamera()
		{
			MethodInfo wheel = typeof(DemoWindow).GetMethod("MouseWheelHandler", Private), move = typeof(DemoWindow).GetMethod("MouseMoveHandler", Private);
			int step = 0, waited = 0;
			string title = null;
			Vector4 before = Vector4.Zero, forward = Vector4.Zero, walked = Vector4.Zero, zoomed = Vector4.Zero;
			float[] still = null, reset = null;
			CameraType[] types = new CameraType[2];
			bool[] debug = new bool[4];

			Start("800 x 600", 0, (d, window) =>
			{
				Camera camera = Field<ObjectCollection>(d, "objectCollection").ActiveCamera;
				Action<Key, bool> press = (key, down) =>
				{
					// The window's keyboard takes the key as OpenTK's X11 driver hands it over.
					KeyboardKeyEventArgs args = new KeyboardKeyEventArgs();
					typeof(KeyboardKeyEventArgs).GetProperty("Key").GetSetMethod(true).Invoke(args, new object[] { key });
					typeof(KeyboardKeyEventArgs).GetProperty("Keyboard").GetSetMethod(true).Invoke(args, new[] { down ? State(key) : State() });
					typeof(KeyboardDevice).GetMethod(down ? "HandleKeyDown" : "HandleKeyUp", Private).Invoke(window.Keyboard, new object[] { window, args });
					if (down)
					{
						// The global state differs from the one last seen, which opens the one-shot keys' gate.
						typeof(DemoWindow).GetField("keyboardState", Private).SetValue(d, State(Key.F12));
					}
				};
				// Each step checks what the demo's previous update did; all run in the tour's first 10 s hold.
				switch (step++)
				{
					case 0:
						title = window.Title;
						before = camera.Origin;
						// The view matrix's third column is the camera's backward axis.
						forward = -new Vector4(camera.ViewMatrix.M13, camera.ViewMatrix.M23, camera.ViewMatrix.M33, 0.0f);
						press(Key.W, true);
						break;
					case 1:
						press(Key.W, false);
						walked = camera.Origin - before;
						// The wheel zooms along the view; a move without the right button is ignored.
						before = camera.Origin;
						wheel.Invoke(d, new object[] { window, new MouseWheelEventArgs(0, 0, 1, 1) });
						zoomed = camera.Origin - before;
						before = camera.Origin;
						float yaw = camera.Yaw, pitch = camera.Pitch;
						move.Invoke(d, new object[] { window, new MouseMoveEventArgs(400, 300, 64, 32) });
						still = new[] { (camera.Origin - before).Length, camera.Yaw - yaw, camera.Pitch - pitch };
						press(Key.C, true);
						break;
					case 2:
						// C is still held: the gate is closed again, so it toggles once.
						types[0] = camera.CameraType;
						break;
					case 3:
						types[1] = camera.CameraType;
						press(Key.C, false);
						press(Key.R, true);
						break;
					case 4:
						press(Key.R, false);
						reset = new[] { camera.Yaw, camera.Pitch };
						press(Key.T, true);
						break;
					case 5:
						press(Key.T, false);
						debug[0] = window.TextureManager.Debug;
						break;
					case 6:
						// A rendered frame puts the debug texture's name in the title.
						if (window.Title == title && ++waited < 100)
						{
							step--;
							break;
						}
						debug[1] = window.Title == window.TextureManager.DebugTexture.Name;
						press(Key.T, true);
						break;
					case 7:
						press(Key.T, false);
						debug[2] = window.TextureManager.Debug;
						debug[3] = window.Title == title;
						press(Key.Escape, true);
						break;
				}
			});

			// Escape ends Run within the next few updates, long before the tour would.
			Assert.InRange(step, 8, 12);
			// W steps distance × 0.01 = 0.05 forward; the wheel's notch 5 × 0.5 = 2.5.
			Assert.True((walked - forward * 0.05f).Length < 1e-4f, walked.ToString());
			Assert.True((zoomed - forward * 2.5f).Length < 1e-4f, zoomed.ToString());
			Assert.Equal(new[] { 0.0f, 0.0f, 0.0f }, still);
			Assert.Equal(new[] { CameraType.ThirdPerson, CameraType.ThirdPerson }, types);
			Assert.Equal(new[] { 0.0f, (float)Math.PI / 8.0f }, reset);
			Assert.Equal(new[] { true, true, false, true }, debug);
		}
	}
}
