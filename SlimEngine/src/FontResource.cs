/*
 * Holds a face name and height for a Direct3D font. Only Load creates the font object, not the
 * constructor; Dispose releases it and any child resources.
 */
using SlimDX.Direct3D9;
using SlimDX;

namespace SlimEngine {
	public class FontResource : Resource {
		internal Font font;
		string fontFace;
		int height;

		public FontResource(MyDevice device, string fontface, int height) : base("Font from " + fontface) {
			this.height = height;
			this.fontFace = fontface;
		}

		internal override void Load(MyDevice device) {
			font = new Font(device, height, 0, FontWeight.Normal, 0, false, CharacterSet.Default, Precision.Default, FontQuality.ClearType, PitchAndFamily.Default, fontFace);
		}

		public override void Dispose() {
			if(font != null) font.Dispose();
			font = null;
			base.Dispose();
		}
	}
}
