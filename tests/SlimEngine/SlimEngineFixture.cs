namespace SlimEngineTests
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows.Forms;
	using SlimDX;
	using SlimEngine;

	/// <summary>
	/// A window with the engine on it, as a caller sets it up: camera at (0,0,-5) looking at the
	/// origin, a 320x240 back buffer with depth.
	/// </summary>
	sealed class Engine : IDisposable
	{
		public readonly Form Form = new Form();
		public readonly SlimGraphics Graphics;

		public Engine()
		{
			Graphics = new SlimGraphics(Form, true, false, false, new Vector3(0, 0, -5), Vector3.Zero, true, false, new Size(320, 240));
		}

		public Renderer Renderer => Graphics.Renderer;
		public ResourcePool Pool => Graphics.Pool;

		public static string Png(int width, int height, Color color)
		{
			string file = Path.Combine(Path.GetTempPath(), "slimengine-" + width + "x" + height + "-" + color.ToArgb().ToString("x") + ".png");
			using (Bitmap b = new Bitmap(width, height))
			{
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
					g.Clear(color);
				b.Save(file, ImageFormat.Png);
			}
			return file;
		}

		public void Dispose()
		{
			Graphics.Dispose();
			Form.Dispose();
		}
	}
}
