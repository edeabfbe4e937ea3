/*
 * Keeps two equally sized render targets whose roles alternate. A pass reads Source and writes
 * Destination, and then Swap exchanges them for the next pass. Free marks both targets as no
 * longer in use.
 */
using System;
using System.Drawing;

namespace SlimEngine
{
    public class PingPongRT
    {
        private PPRenderTarget source { get; set; }
        public RenderTarget Source { get { return source.RT; } }
        private PPRenderTarget destination { get; set; }
        public RenderTarget Destination { get { return destination.RT; } }

        internal void Swap()
        {
            PPRenderTarget swap = source;
            source = destination;
            destination = swap;
        }

        public Size Size { get; private set; }

        internal PingPongRT(PPRenderTarget a, PPRenderTarget b)
        {
            // The sizes must match because either target can become the source or the destination
            // after a swap.
            if (!a.RT.Size.Equals(b.RT.Size))
            {
                throw new Exception("A pingpong RT must have two identical sizes.");
            }
            Size = a.RT.Size;

            source = a;
            destination = b;
        }

        public void Free()
        {
            source.InUse = false;
            destination.InUse = false;
        }
    }
}
