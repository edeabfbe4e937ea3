#region Using Directives

using Nostalgia.Effects.ScreenSpaceEffects;
using Nostalgia.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK.Graphics.OpenGL;
using Nostalgia.Enumerations;
using System.Windows.Forms;
using System.Linq;
using Nostalgia.Windows;
using Nostalgia.Objects.ObjectCollection;

#endregion



namespace Nostalgia.Objects.DrawableObjects.HudObjects
{
    /// <summary>
    /// Draws 2D text in an OpenGL buffer.
    /// </summary>
    public class TextRenderer2D
    {
        /// <summary>
        /// Gets the pass through effect.
        /// </summary>
        public PassThroughEffect PassThroughEffect { get { return passThroughEffect; } }

        /// <summary>
        /// List of strings in this text renderer.
        /// </summary>
        private List<Text2D> texts;

        /// <summary>
        /// Pass through effect that is used to blend the text into the main buffer.
        /// </summary>
        private PassThroughEffect passThroughEffect;

        /// <summary>
        /// Location where the render area is to be drawn.
        /// </summary>
        private PointF areaOffset;

        /// <summary>
        /// Size of the render area to be drawn.
        /// </summary>
        private Size areaSize;

        /// <summary>
        /// Size of the actual render window.
        /// </summary>
        private Size windowSize;

        /// <summary>
        /// Texture to draw text onto.
        /// </summary>
        private Texture2D texture;

        /// <summary>
        /// Object collection this Text Renderer 2D is attached to.
        /// </summary>
        private Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection;

        /// <summary>
        /// Window this Text Renderer 2D is attached to.
        /// </summary>
        private Window window;

        #region Constructors

        /// <summary>
        /// Constructor method.
        /// </summary>
        /// <param name="objectCollection">Specifies the object collection this text renderer is attached to.</param>
        /// <param name="windowSize">Specifies the size of the window for the text renderer.</param>
        public TextRenderer2D(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, Size windowSize)
            : this(objectCollection, windowSize, windowSize, new PointF(0, 0))
        {
            // The chained constructor has already set window, so setting it again here changes
            // nothing.
            window = objectCollection.ActiveWindow;
        }

        /// <summary>
        /// Constructor method.
        /// </summary>
        /// <param name="objectCollection">Specifies the object collection this text renderer is attached to.</param>
        /// <param name="windowSize">Specifies the size of the window for the text renderer.</param>
        /// <param name="areaSize">Specifies the size of the render area.</param>
        /// <param name="areaOffset">Specifies where the render area is drawn.</param>
        public TextRenderer2D(Nostalgia.Objects.ObjectCollection.ObjectCollection objectCollection, Size windowSize, Size areaSize, PointF areaOffset)
        {
            this.objectCollection = objectCollection;
            texts = new List<Text2D>();
            this.areaSize = areaSize;
            this.windowSize = windowSize;
            this.areaOffset = areaOffset;

            window = objectCollection.ActiveWindow;

            // The texture covers only the render area; text positions are relative to its top-left
            // corner.
            texture = window.TextureManager.GetTexture2D(null, "TextRenderer2D", areaSize.Width, areaSize.Height, true, false, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false, 0);

            // Creates pass through effect to blend the text render buffer together with the main buffer
            passThroughEffect = new PassThroughEffect(this.objectCollection, false, FramebufferBehavior.NoChange, null, Convert.ToInt32(this.areaOffset.X), this.areaSize.Width, window.Height - Convert.ToInt32(this.areaOffset.Y) - this.areaSize.Height, this.areaSize.Height, false, BlendMode.Premultiplied) { Texture = texture };
            passThroughEffect.Load();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a line of text.
        /// </summary>
        /// <param name="text">Specifies the line of text.</param>
        /// <param name="font">Specifies the font.</param>
        /// <param name="position">Specifies center position on screen.</param>
        /// <param name="color">Specifies color of text.</param>
        public int AddLine(String text, Font font, PointF position, Brush color)
        {
            texts.Add(new Text2D()
            {
                Color = color,
                Font = font,
                Position = position,
                Text = text
            });

            UpdateText();

            // The returned index is valid for Update until Clear empties the list.
            return texts.Count - 1;
        }

        /// <summary>
        /// Clears the text lines.
        /// </summary>
        public void Clear()
        {
            // The texture is cleared too, since UpdateText skips an empty list.
            texts.Clear();
            texture.Graphics.Clear(Color.FromArgb(0, 0, 0, 0));
            texture.UpdateFromBitmap();
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        public void Draw()
        {
            // Draw pass through effect
            passThroughEffect.Draw(0, 0);
        }

        /// <summary>
        /// Resizes the text renderer.
        /// </summary>
        /// <param name="x">The width of the window.</param>
        /// <param name="y">The height of the window.</param>
        public void Resize(int x, int y)
        {
            if ((passThroughEffect != null))
            {
                // Only the window size changes; the area size stays as set in the constructor.
                passThroughEffect.Resize(x, y, areaSize.Width, areaSize.Height);
            }
        }

        /// <summary>
        /// Unloads the text renderer from OpenGL.
        /// </summary>
        public void Unload()
        {
            Clear();
            passThroughEffect.Unload();
            window.TextureManager.Remove(texture);
        }

        /// <summary>
        /// Updates a line of text at a given index.
        /// </summary>
        /// <param name="index">Index of the text line to update.</param>
        /// <param name="newText">Specifies the line of text.</param>
        public void Update(int index, String newText)
        {
            // Out-of-range indices are ignored; negative ones are not checked.
            if (index < texts.Count)
            {
                texts[index].Text = newText;

                UpdateText();
            }
        }

        /// <summary>
        /// Updates the render texture.
        /// </summary>
        public void UpdateText()
        {
            // Check if text created previously
            if (texts.Count > 0)
            {
                // Clears the image
                texture.Graphics.Clear(Color.FromArgb(0, 0, 0, 0));

                // Iterates over all texts
                for (int index = 0; index < texts.Count; ++index)
                {
                    // Assigns the text to the image
                    texture.Graphics.DrawString(texts[index].Text, texts[index].Font, texts[index].Color, texts[index].Position);
                }

                // Update texture with new data
                texture.UpdateFromBitmap();
            }
        }

        #endregion
    }
}
