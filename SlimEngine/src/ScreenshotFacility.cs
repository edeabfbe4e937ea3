/*
 * Captures render targets. The back buffer can be written straight to a PNG file, while
 * GetScreenshot copies a render target into a system-memory surface, encodes it in the requested
 * image format and loads the result into a Bitmap. That surface is kept between calls and
 * recreated only when the target's size or format changes.
 */
using System;
using SlimDX.Direct3D9;
using System.Drawing;
using System.Drawing.Imaging;

namespace SlimEngine
{
    public class ScreenshotFacility
    {
        MyDevice device;
        ResourcePool pool;
        Surface surface;
        RenderTarget tempRT;
        SlimDX.DataStream tempStream;
        Format previousRTFormat;
        Size previousRTSize = System.Drawing.Size.Empty;




        public ScreenshotFacility(ResourcePool pool, MyDevice device)
        {
            this.pool = pool;
            this.device = device;
        }
        public void SaveScreenshotToPngFile(string filename)
        {
            Surface.ToFile(device.BackBuffer.Surface, filename, SlimDX.Direct3D9.ImageFileFormat.Png);
        }
        private bool IsDeviceLostAtLastOperation()
        {
            return SlimDX.Result.Last.Code == ResultCode.DeviceLost.Code;
        }
        /// <summary>
        /// Copies the contents of the render target into a new bitmap.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public Bitmap GetScreenshot(IRenderTarget rt, SlimDX.Direct3D9.ImageFileFormat format)
        {

            // GetRenderTargetData needs a system-memory destination with the same size and format
            // as the source, and this call keeps that true.
            CreateSurfaceIfNecessary(rt);

            if (rt.IsMultisampled)
            {
                throw new System.NotImplementedException("Cannot render video with AA");
            }
            // Copies the render target's contents from video memory into the system-memory surface
            // so they can be encoded.
            device.GetRenderTargetData(rt.Surface, surface);


            {
                using (SlimDX.DataStream stream = Surface.ToStream(
                    surface, format))
                {
                    // A null stream means encoding failed. A lost device returns null, and any
                    // other failure throws with the name of the last SlimDX result.
                    if (stream == null)
                    {
                        if (IsDeviceLostAtLastOperation())
                        {
                            return null; //if we have lost the device we don't have to do anything, since we won't receive anything..
                        }
                        else throw new Exception("Cannot write frame, the error is not devicelost. " +
                            "Result: " + SlimDX.Result.Last.Name);
                    }
                    using (Bitmap immReturn = new Bitmap(stream))
                    {
                        // A Bitmap built from a stream needs that stream for its whole lifetime;
                        // copying it gives a Bitmap that outlives the stream disposed at the end
                        // of the using block.
                        return new Bitmap(immReturn);
                    }

                }
            }

        }

        private void CreateSurfaceIfNecessary(IRenderTarget rt)
        {
            if (surface == null
                || !previousRTSize.Equals(rt.Size)
                || previousRTFormat != rt.Format
                )

            {
                // The old surface is disposed before the new one replaces it.
                if (surface != null) surface.Dispose();
                surface = Surface.CreateOffscreenPlain(device, rt.Size.Width, rt.Size.Height,
                    rt.Format, Pool.SystemMemory);
                previousRTSize = rt.Size; previousRTFormat = rt.Format;
            }

        }

        public void Dispose()
        {
            if (surface != null) surface.Dispose();
            surface = null;
        }
    }
}
