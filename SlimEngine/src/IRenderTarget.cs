/*
 * Exposes a render target's texture, surface, size, format and multisampling flag, and lets it be
 * activated, with or without clearing to a background color.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SlimEngine
{
    public interface IRenderTarget
    {
        void Activate();
        void ActivateAndClear(Color backgroundColor);
        DXTexture Texture { get; }
        Size Size { get; }
        Surface Surface { get; }
        Format Format { get; }
        Boolean IsMultisampled { get; }
    }
}
