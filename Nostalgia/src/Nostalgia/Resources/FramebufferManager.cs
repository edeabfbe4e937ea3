/*
 * Creates framebuffers tied to one window and keeps every one it creates in a list, so they can be
 * unloaded singly or all together. GetFramebuffer does no lookup by name: two calls with the same
 * name give two separate, tracked framebuffers. Remove and Unload both unload a framebuffer before
 * dropping it from the list.
 */
using System.Collections.Generic;
using Nostalgia.Windows;
using Nostalgia.Enumerations;

namespace Nostalgia.Resources
{
    public class FramebufferManager
    {
        Window window;

        List<Framebuffer> framebuffers = new List<Framebuffer>();
        #region Fields
        public List<Framebuffer> Framebuffers
        {
            get { return framebuffers; }
        }
        #endregion

        #region Constructor
        public FramebufferManager(Window window)
        {
            this.window = window;
        }
        #endregion

        #region Public Methods
        public Framebuffer GetFramebuffer(string name, int multisampling = 0, bool mipmaps = false,
            FramebufferType type = FramebufferType.ColorAndDepth, int width = 0, int height = 0)
        {
            // Width and height default to 0, and that value is passed through unchanged to the
            // Framebuffer constructor.
            Framebuffer result = new Framebuffer(name, window, multisampling, mipmaps, type, width, height);
            framebuffers.Add(result);
            return result;
        }
        public void Remove(Framebuffer framebuffer)
        {
            // A null argument, or a framebuffer that is not in the list, leaves everything
            // unchanged and unloads nothing.
            if (framebuffer != null)
            {
                for (int i = 0; i < framebuffers.Count; i++)
                {
                    if (framebuffer == framebuffers[i])
                    {
                        framebuffer.Unload();
                        framebuffers.Remove(framebuffer);
                        return;
                    }
                }
            }
        }
        public void Unload()
        {
            // Walking from the end keeps the lower indices valid while entries are removed; after
            // the loop the list is empty.
            for (int i = framebuffers.Count - 1; i >= 0; i--)
            {
                framebuffers[i].Unload();
                framebuffers.Remove(framebuffers[i]);
            }
        }
        #endregion
    }
}
