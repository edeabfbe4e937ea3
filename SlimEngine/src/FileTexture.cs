/*
 * Loads a Direct3D texture from an image file into the managed pool, with either a full mip chain
 * or a single level, and records the image's original size. If loading yields no texture, it
 * throws a SlimException. The message says whether the size is unsupported, or else lists file and
 * device details to help find the cause.
 */
using System;
using SlimDX.Direct3D9;
using SlimDX;
using System.Drawing;

namespace SlimEngine
{
    public class FileTexture : DXTexture
    {
        string filename;
        bool mipMapping;
        Format format;

        public FileTexture(MyDevice dev, string fileName, bool mipMapping, Format format)
            : base(dev, fileName)
        {
            if(dev == null)
                throw new System.ArgumentNullException("dev");

            this.format = format;
            this.mipMapping = mipMapping;

            filename = fileName;
            Load(dev);
        }

        internal override void Load(MyDevice device)
        {
            if(device == null)
                throw new System.ArgumentNullException("device");

            ImageInformation info;
            // 0 asks D3DX for a complete mip chain; 1 keeps only the top level.
            int mipLevels = mipMapping ? 0 : 1;
            // Width and height 0 take the size from the file, and the managed pool keeps a
            // system-memory copy so the texture survives a device reset.
            base.Texture = SlimDX.Direct3D9.Texture.FromFile(device, filename, 0, 0, mipLevels, Usage.None, format, Pool.Managed, Filter.Default, Filter.Default, 0, out info);
            base.SourceImageSize = new Size(info.Width, info.Height);
            // When SlimDX is set not to throw on errors, a failed load shows up here as a null
            // texture.
            if (base.Texture == null)
            {
                if (!device.SupportsTextureSize(info.Width, info.Height))
                {
                    throw new SlimException("Texture too big: " + filename);
                }
                else
                {
                    string readable = SlimUtility.CanReadFile(filename);
                    bool canImageReadFile = SlimUtility.CanImageReadFile(filename);
                    throw new SlimException("Cannot load texture " + filename + ", can read: " + readable + ", can image.fromfile: " + canImageReadFile
                        + ". mipLevels: " + mipLevels + ", supported texture size: " + device.Capabilities.MaxTextureWidth + "/" + device.Capabilities.MaxTextureHeight + ", supported aspect ratio: "
                        + device.Capabilities.MaxTextureAspectRatio + ", square only: " + ((device.Capabilities.TextureCaps & TextureCaps.SquareOnly) == TextureCaps.SquareOnly)
                        +", result code: "+SlimDX.Result.Last.Name+" "+SlimDX.Result.Last.Description);
                }
            }
        }
    }
}
