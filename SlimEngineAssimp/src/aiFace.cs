using System;
using Assimp;

/// <summary>
/// The vertex indices of one face, copied at construction.
/// </summary>
public class aiFace
{
    public readonly uint[] mIndices;

    internal aiFace(IntPtr cPtr)
    {
        mIndices = new uint[AssimpNative.Int(cPtr, AssimpNative.FaceNumIndices)];
        IntPtr indices = AssimpNative.Pointer(cPtr, AssimpNative.FaceIndices);
        for (int i = 0; i < mIndices.Length; i++)
            mIndices[i] = (uint)AssimpNative.Int(indices, i * 4);
    }
}
