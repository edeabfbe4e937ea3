/*
 * Gives a vertex readable and writable texture coordinates Tu and Tv.
 */
using System;
using SlimDX;

namespace SlimEngine
{
    public interface ITexturedVertex
    {
        Single Tu { get; set; }
        Single Tv { get; set; }
    }
}
