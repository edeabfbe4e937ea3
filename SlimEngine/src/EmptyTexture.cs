/*
 * Creates a texture with a single mip level and no image data. It stores the size, usage, format
 * and pool at construction, so every call to Load rebuilds it from the same settings.
 */
using SlimDX.Direct3D9;

namespace SlimEngine {
	/// <summary>
	/// A simple texture. Allocates empty memory; no image data is loaded.
	/// </summary>
	public class EmptyTexture : DXTexture {
		readonly int width, height;
		readonly Usage usage;
		readonly Format format;
		readonly Pool pool;

		public EmptyTexture(MyDevice dev, string name, int width, int height, Usage usage, Format format, Pool pool) : base(dev, name) {
			this.width = width;
			this.height = height;
			this.usage = usage;
			this.format = format;
			this.pool = pool;
			Load(dev);
		}

		internal override void Load(MyDevice device) {
			Texture = new Texture(device, width, height, 1, usage, format, pool);
			if(Texture == null) throw new SlimException("Cannot create empty texture: " + width + "+" + height + ", u=" + usage +", format=" + format);
		}
	}
}
