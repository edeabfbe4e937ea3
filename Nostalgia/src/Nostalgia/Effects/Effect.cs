using OpenTK;
using Nostalgia.Enumerations;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Resources;
using Nostalgia.Windows;

namespace Nostalgia.Effects
{
    /// <summary>
    /// Base of every effect: a pass that draws into its framebuffer, or into the window when it has
    /// none.
    /// </summary>
    public abstract class Effect
    {
        #region Fields

        /// <summary>
        /// The framebuffer drawn into; null draws into the window's default framebuffer.
        /// </summary>
        protected Framebuffer framebuffer;

        /// <summary>
        /// The object collection the effect draws from.
        /// </summary>
        protected ObjectCollection objectCollection;

        /// <summary>
        /// The window active when the effect was created; its Cg context and managers are used.
        /// </summary>
        protected Window window;

        /// <summary>
        /// Which buffers are cleared when the framebuffer is bound.
        /// </summary>
        private readonly FramebufferBehavior framebufferBehavior;

        /// <summary>
        /// Whether the effect covers the whole window.
        /// </summary>
        private readonly bool fullscreenEffect;

        private string name = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Effect"/> class.
        /// </summary>
        /// <param name="objectCollection">The <see cref="ObjectCollection"/> rendered by this effect.</param>
        /// <param name="fullscreenEffect">A flag specifying whether to apply this effect to the whole screen.</param>
        /// <param name="framebufferBehavior">A flag parameter specifying which framebuffer buffers are cleared.</param>
        /// <param name="framebuffer">The framebuffer used to render the effect, or null for the window.</param>
        protected Effect(ObjectCollection objectCollection, bool fullscreenEffect, FramebufferBehavior framebufferBehavior, Framebuffer framebuffer)
        {
            this.objectCollection = objectCollection;
            this.window = objectCollection.ActiveWindow;
            this.fullscreenEffect = fullscreenEffect;
            this.framebufferBehavior = framebufferBehavior;
            this.framebuffer = framebuffer;
        }

        #endregion

        #region Properties

        public Framebuffer Framebuffer
        {
            get { return this.framebuffer; }
        }

        public FramebufferBehavior FramebufferBehavior
        {
            get { return this.framebufferBehavior; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets the colour texture holding the effect's result, or null for an effect that draws
        /// into the window.
        /// </summary>
        public Texture2D ResultColor
        {
            get { return this.framebuffer == null ? null : this.framebuffer.ColorTexture; }
        }

        #endregion

        #region Methods

        public abstract void Draw(long frameCounter = 0, long elapsedTime = 0);

        public abstract void Load();

        public abstract void Resize(int width, int height);

        public abstract void Unload();

        public abstract void Update(FrameEventArgs e);

        /// <summary>
        /// Binds the effect's framebuffer and clears it by the behaviour; without one, the window's
        /// default framebuffer is bound and cleared instead, and a fullscreen effect gets the
        /// window's whole client area as viewport.
        /// </summary>
        protected void BindFramebuffer()
        {
            if (this.framebuffer != null)
            {
                this.framebuffer.Bind(this.framebufferBehavior);
            }
            else
            {
                Framebuffer.StaticUnbind();
                if (this.fullscreenEffect)
                {
                    this.window.SetViewport();
                }
                Framebuffer.StaticClear(this.framebufferBehavior);
            }
        }

        /// <summary>
        /// Binds the default framebuffer again.
        /// </summary>
        protected void UnbindFramebuffer()
        {
            if (this.framebuffer != null)
            {
                this.framebuffer.Unbind();
            }
        }

        #endregion
    }
}
