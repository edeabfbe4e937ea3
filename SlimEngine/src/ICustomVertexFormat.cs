/*
 * Describes a custom vertex layout by its declaration elements, format flags and size.
 */
using System;
using SlimDX.Direct3D9;

namespace SlimEngine
{
    public interface ICustomVertexFormat
    {
        VertexElement[] Elements { get; }
        VertexFormat Format { get; }
        Int32 Size { get; }
    }
}
