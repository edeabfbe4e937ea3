// Stand-in for SlimDX.Direct3D9.Sprite, Font and RenderToSurface: a sprite batch that checks its
// Begin/End order, a font that measures what it is asked to draw, and a surface scene that checks
// its viewport lies within the surface; none draws anything.
namespace SlimDX.Direct3D9
{
	public class Sprite : ComObject
	{
		bool begun;

		public Sprite(Device device)
		{
		}

		public Result Begin(SpriteFlags flags)
		{
			if (begun)
				return Result.Record(ResultCode.InvalidCall);
			begun = true;
			return Result.Record(ResultCode.Success);
		}

		public Result End()
		{
			if (!begun)
				return Result.Record(ResultCode.InvalidCall);
			begun = false;
			return Result.Record(ResultCode.Success);
		}
	}

	public class Font : ComObject
	{
		readonly int height;

		public Font(Device device, int height, int width, FontWeight weight, int mipLevels, bool isItalic, CharacterSet characterSet, Precision outputPrecision, FontQuality quality, PitchAndFamily pitchAndFamily, string faceName)
		{
			this.height = height;
		}

		/// <summary>
		/// Returns the height of the text in pixels: one font height per line.
		/// </summary>
		public int DrawString(Sprite sprite, string text, int x, int y, int color)
		{
			return height * text.Split('\n').Length;
		}
	}

	/// <summary>
	/// Scenes drawn to a surface.
	/// </summary>
	public class RenderToSurface : ComObject
	{
		/// <summary>
		/// A viewport reaching past the surface is an invalid call, as for Direct3D's SetViewport.
		/// </summary>
		public Result BeginScene(Surface renderSurface, Viewport viewport)
		{
			SurfaceDescription d = renderSurface.Description;
			return Result.Record(viewport.X + viewport.Width > d.Width || viewport.Y + viewport.Height > d.Height ? ResultCode.InvalidCall : ResultCode.Success);
		}

		public Result EndScene(Filter mipFilter)
		{
			return Result.Record(ResultCode.Success);
		}
	}
}
