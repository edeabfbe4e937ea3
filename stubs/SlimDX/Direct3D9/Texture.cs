// Stand-in for SlimDX.Direct3D9.Texture: a texture with its real size, format and mipmap chain
// (each level a Surface); one read from an image file or memory takes the image's size and pixels.
using System;
using System.Drawing;
using System.IO;

namespace SlimDX.Direct3D9
{
	public class Texture : ComObject
	{
		static readonly Result InvalidData = new Result(unchecked((int)0x88760B59), "D3DXERR_INVALIDDATA", "The data is invalid.");

		Surface[] levels = new Surface[0];

		/// <summary>
		/// A level count of 0 makes the full chain down to 1x1. Sizes beyond the device's maximum,
		/// and render targets outside the default pool, are invalid.
		/// </summary>
		public Texture(Device device, int width, int height, int levelCount, Usage usage, Format format, Pool pool)
		{
			if (width <= 0 || height <= 0 || width > device.Capabilities.MaxTextureWidth || height > device.Capabilities.MaxTextureHeight
				|| ((usage & Usage.RenderTarget) != 0 && pool != Pool.Default))
			{
				Result.Record(ResultCode.InvalidCall);
				return;
			}
			if ((long)width * height * 4 > Device.VideoMemory)
			{
				Result.Record(ResultCode.OutOfVideoMemory);
				return;
			}
			int fullChain = 1;
			while ((Math.Max(width, height) >> fullChain) > 0) fullChain++;
			levels = new Surface[levelCount == 0 ? fullChain : Math.Min(levelCount, fullChain)];
			for (int i = 0; i < levels.Length; i++)
				levels[i] = new Surface(Math.Max(1, width >> i), Math.Max(1, height >> i), format, pool);
			Result.Record(ResultCode.Success);
		}

		public Surface GetSurfaceLevel(int level)
		{
			return levels[level];
		}

		public SurfaceDescription GetLevelDescription(int level)
		{
			return levels[level].Description;
		}

		/// <summary>
		/// Width and height of 0 take the image's size; a format of Unknown becomes A8R8G8B8. Gives
		/// null when the file is no image or the device cannot hold its size.
		/// </summary>
		public static Texture FromFile(Device device, string fileName, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey, out ImageInformation imageInformation)
		{
			imageInformation = new ImageInformation();
			if (!File.Exists(fileName))
			{
				Result.Record(ResultCode.InvalidCall);
				return null;
			}
			return FromStream(device, File.ReadAllBytes(fileName), width, height, levelCount, usage, format, pool, out imageInformation);
		}

		public static Texture FromMemory(Device device, byte[] memory, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
		{
			ImageInformation imageInformation;
			return FromStream(device, memory, width, height, levelCount, usage, format, pool, out imageInformation);
		}

		static Texture FromStream(Device device, byte[] data, int width, int height, int levelCount, Usage usage, Format format, Pool pool, out ImageInformation imageInformation)
		{
			imageInformation = new ImageInformation();
			Bitmap image;
			try
			{
				image = new Bitmap(new MemoryStream(data));
			}
			catch (ArgumentException)
			{
				Result.Record(InvalidData);
				return null;
			}
			using (image)
			{
				imageInformation = new ImageInformation { Width = image.Width, Height = image.Height };
				Texture texture = new Texture(device, width == 0 ? image.Width : width, height == 0 ? image.Height : height, levelCount, usage,
					format == Format.Unknown ? Format.A8R8G8B8 : format, pool);
				if (texture.levels.Length == 0)
					return null;
				using (Bitmap top = new Bitmap(image, texture.levels[0].Description.Width, texture.levels[0].Description.Height))
					texture.levels[0].CopyFrom(top);
				return texture;
			}
		}
	}

	public struct ImageInformation
	{
		public int Width;
		public int Height;
	}
}
