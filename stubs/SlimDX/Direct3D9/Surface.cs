// Stand-in for SlimDX.Direct3D9.Surface: a surface of its real size and format whose pixels are
// kept as 32-bit ARGB values, written by clears and copies and saved as a PNG file or stream.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX.Direct3D9
{
	public class Surface : ComObject
	{
		/// <summary>
		/// Every format keeps one 32-bit ARGB int per pixel here, unlike Direct3D, which lays
		/// surface memory out by format.
		/// </summary>
		int[] pixels;

		internal Surface(int width, int height, Format format, Pool pool)
		{
			Description = new SurfaceDescription { Width = width, Height = height, Format = format };
			Pool = pool;
		}

		public SurfaceDescription Description { get; private set; }
		internal Pool Pool { get; private set; }

		internal int[] Pixels
		{
			get { return pixels ?? (pixels = new int[Description.Width * Description.Height]); }
		}

		internal void Fill(int argb)
		{
			for (int i = 0; i < Pixels.Length; i++)
				pixels[i] = argb;
		}

		/// <summary>
		/// Multisample type, quality and discard are ignored in this stub, unlike Direct3D, which
		/// can make a multisampled depth surface.
		/// </summary>
		public static Surface CreateDepthStencil(Device device, int width, int height, Format format, MultisampleType multisampleType, int multisampleQuality, bool discard)
		{
			return Create(width, height, format, Pool.Default, Direct3D.IsDepthFormat(format));
		}

		public static Surface CreateOffscreenPlain(Device device, int width, int height, Format format, Pool pool)
		{
			return Create(width, height, format, pool, !Direct3D.IsDepthFormat(format));
		}

		static Surface Create(int width, int height, Format format, Pool pool, bool formatFits)
		{
			if (!formatFits || width <= 0 || height <= 0)
			{
				Result.Record(ResultCode.InvalidCall);
				return null;
			}
			if ((long)width * height * 4 > Device.VideoMemory)
			{
				Result.Record(ResultCode.OutOfVideoMemory);
				return null;
			}
			Result.Record(ResultCode.Success);
			return new Surface(width, height, format, pool);
		}

		/// <summary>
		/// ToFile and ToStream ignore the format argument and always write PNG, unlike D3DX, which
		/// encodes in the format asked for.
		/// </summary>
		public static Result ToFile(Surface surface, string fileName, ImageFileFormat format)
		{
			using (Bitmap bitmap = surface.ToBitmap())
				bitmap.Save(fileName, ImageFormat.Png);
			return Result.Record(ResultCode.Success);
		}

		public static DataStream ToStream(Surface surface, ImageFileFormat format)
		{
			using (Bitmap bitmap = surface.ToBitmap())
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, ImageFormat.Png);
				Result.Record(ResultCode.Success);
				return new DataStream(stream.ToArray());
			}
		}

		/// <summary>
		/// Only A8R8G8B8 keeps its alpha; the other formats have none and come out opaque.
		/// </summary>
		Bitmap ToBitmap()
		{
			int width = Description.Width, height = Description.Height;
			int[] argb = (int[])Pixels.Clone();
			if (Description.Format != Format.A8R8G8B8)
				for (int i = 0; i < argb.Length; i++)
					argb[i] |= unchecked((int)0xFF000000);
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
				Marshal.Copy(argb, y * width, data.Scan0 + y * data.Stride, width);
			bitmap.UnlockBits(data);
			return bitmap;
		}

		internal void CopyFrom(Bitmap bitmap)
		{
			int width = Description.Width, height = Description.Height;
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
				Marshal.Copy(data.Scan0 + y * data.Stride, Pixels, y * width, width);
			bitmap.UnlockBits(data);
		}
	}

	public struct SurfaceDescription
	{
		public int Width;
		public int Height;
		public Format Format;
	}
}
