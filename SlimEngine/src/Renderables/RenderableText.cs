/*
 * Draws text by pairing a sprite with a font. Begin opens the sprite batch with alpha blending,
 * each Render call draws one string into that batch, and End closes it, so Render belongs between
 * Begin and End.
 */
using SlimDX.Direct3D9;
using SlimDX;
using SlimEngine.Resources;

namespace SlimEngine.Renderables {
    /// <summary>
    /// Represents a (system font) text drawable on the screen.
    /// </summary>
    public class RenderableText {
        private SpriteResource sprite;
        private FontResource font;

        internal RenderableText(SpriteResource sprite, FontResource font) {
            this.sprite = sprite;
            this.font = font;
        }

        public void Begin() {
            sprite.sprite.Begin(SpriteFlags.AlphaBlend);
        }

        public void End() {
            sprite.sprite.End();
        }

        public void Render(Renderer renderer, string text, int x, int y, int color) {
            font.font.DrawString(sprite.sprite, text, x, y, color);
        }
    }
}
