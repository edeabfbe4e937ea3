using System.Drawing;

namespace Nostalgia.Objects.DrawableObjects.HudObjects
{
    /// <summary>
    /// One line of text of a TextRenderer2D. A class, so that the renderer can change the text of a
    /// line held in its list.
    /// </summary>
    public class Text2D
    {
        public Brush Color { get; set; }

        public Font Font { get; set; }

        public PointF Position { get; set; }

        public string Text { get; set; }
    }
}
