using System;
using System.Reflection;
using System.Windows.Forms;
using Nostalgia.Objects.ObjectCollection;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

/// <summary>
/// What the Nostalgia tests share: a window as the engine makes it, a collection around it, error
/// boxes closed as they come up, and texels read back.
/// </summary>
internal static class NostalgiaHelpers
{
	/// <summary>
	/// A Nostalgia window gives the GL context and the Cg context with the engine's error handler.
	/// </summary>
	internal static Nostalgia.Windows.Window NewWindow()
	{
		return new Nostalgia.Windows.Window(64, 64, GraphicsMode.Default, "Test", GameWindowFlags.Default, VSyncMode.Off);
	}

	/// <summary>
	/// A collection with an active Nostalgia window, as the demo builds it.
	/// </summary>
	internal static ObjectCollection NewCollection()
	{
		ObjectCollection objectCollection = new ObjectCollection();
		Nostalgia.Windows.Window window = NewWindow();
		objectCollection.Windows.Add(window);
		objectCollection.ActiveWindow = window;
		return objectCollection;
	}

	/// <summary>
	/// Runs the action, closing the error boxes it shows; returns their captions and texts, one a
	/// line, or null.
	/// </summary>
	internal static string ErrorBox(Action action, out Exception thrown)
	{
		string box = null;
		thrown = null;
		using (Timer timer = new Timer { Interval = 50 })
		{
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					// Mono's message box keeps its text in this field.
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text != null)
					{
						box = (box == null ? "" : box + "\n") + form.Text + ": " + text.GetValue(form);
						form.Close();
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			catch (Exception exception)
			{
				thrown = exception;
			}
		}
		return box;
	}

	internal static byte[] ReadPixels(TextureTarget target, int index, TextureTarget face, int count)
	{
		byte[] pixels = new byte[count * 4];
		GL.BindTexture(target, index);
		GL.GetTexImage(face, 0, PixelFormat.Bgra, PixelType.UnsignedByte, pixels);
		GL.BindTexture(target, 0);
		return pixels;
	}
}
