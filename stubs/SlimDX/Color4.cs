// Stand-in for SlimDX.Color4: a float RGBA colour (16 bytes, laid out red, green, blue, alpha as
// Direct3D's D3DXCOLOR), converting from System.Drawing.Color and to packed ARGB.
using System;

namespace SlimDX
{
	public struct Color4 : IEquatable<Color4>
	{
		public float Red;
		public float Green;
		public float Blue;
		public float Alpha;

		public Color4(float alpha, float red, float green, float blue)
		{
			Alpha = alpha;
			Red = red;
			Green = green;
			Blue = blue;
		}

		public Color4(System.Drawing.Color color)
			: this(color.A / 255f, color.R / 255f, color.G / 255f, color.B / 255f)
		{
		}

		public static explicit operator Color4(System.Drawing.Color color)
		{
			return new Color4(color);
		}

		/// <summary>
		/// Packs the colour as 0xAARRGGBB, each channel clamped to 0..1 and scaled to 0..255.
		/// </summary>
		public int ToArgb()
		{
			return (Channel(Alpha) << 24) | (Channel(Red) << 16) | (Channel(Green) << 8) | Channel(Blue);
		}

		static int Channel(float value)
		{
			return (int)(Math.Max(0f, Math.Min(1f, value)) * 255f + 0.5f);
		}

		public bool Equals(Color4 other)
		{
			return Red == other.Red && Green == other.Green && Blue == other.Blue && Alpha == other.Alpha;
		}

		public override bool Equals(object obj)
		{
			return obj is Color4 && Equals((Color4)obj);
		}

		public override int GetHashCode()
		{
			return ToArgb();
		}
	}
}
