using System;
using System.Collections.Generic;
using Assimp;

/// <summary>
/// The scene's materials, in the order that aiMesh.mMaterialIndex counts them.
/// </summary>
public class aiMaterialVector : List<aiMaterial>
{
    internal aiMaterialVector(IntPtr array, int count)
    {
        for (int i = 0; i < count; i++)
            Add(new aiMaterial(AssimpNative.Item(array, i)));
    }
}
