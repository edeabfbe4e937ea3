// Stand-in for SlimDX.Direct3D9.Sprite, Font and RenderToSurface: a sprite batch and a surface
// scene that check their Begin/End order, and a font that measures what it is asked to draw; none
// draws anything.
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
	/// Scenes drawn to a surface; BeginScene and EndScene must pair.
	/// </summary>
	public class RenderToSurface : ComObject
	{
		bool inScene;

		public Result BeginScene(Surface renderSurface, Viewport viewport)
		{
			if (inScene)
				return Result.Record(ResultCode.InvalidCall);
			inScene = true;
			return Result.Record(ResultCode.Success);
		}

		public Result EndScene(Filter mipFilter)
		{
			if (!inScene)
				return Result.Record(ResultCode.InvalidCall);
			inScene = false;
			return Result.Record(ResultCode.Success);
		}
	}
}
