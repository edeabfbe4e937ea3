using System;
using Assimp;

/// <summary>
/// Copies the native vector's components at construction.
/// </summary>
public class aiVector3D
{
    public readonly float x, y, z;

    internal aiVector3D(IntPtr cPtr)
    {
        x = AssimpNative.Float(cPtr, 0);
        y = AssimpNative.Float(cPtr, 4);
        z = AssimpNative.Float(cPtr, 8);
    }
}
