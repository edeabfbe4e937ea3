using System;
using System.Collections.Generic;
using Assimp;

/// <summary>
/// An imported scene; its meshes, nodes and materials are read from the native scene on access
/// and stay valid until Dispose releases the import.
/// </summary>
public class aiScene : IDisposable
{
    private IntPtr cPtr;

    internal aiScene(IntPtr cPtr)
    {
        this.cPtr = cPtr;
    }

    public aiMaterialVector mMaterials
    {
        get { return new aiMaterialVector(AssimpNative.Pointer(cPtr, AssimpNative.SceneMaterials), AssimpNative.Int(cPtr, AssimpNative.SceneNumMaterials)); }
    }

    public List<aiMesh> mMeshes
    {
        get
        {
            var meshes = new List<aiMesh>();
            IntPtr array = AssimpNative.Pointer(cPtr, AssimpNative.SceneMeshes);
            for (int i = 0, n = AssimpNative.Int(cPtr, AssimpNative.SceneNumMeshes); i < n; i++)
                meshes.Add(new aiMesh(AssimpNative.Item(array, i)));
            return meshes;
        }
    }

    public aiNode mRootNode
    {
        get { return new aiNode(AssimpNative.Pointer(cPtr, AssimpNative.SceneRootNode)); }
    }

    public void Dispose()
    {
        if (cPtr != IntPtr.Zero)
        {
            AssimpNative.aiReleaseImport(cPtr);
            cPtr = IntPtr.Zero;
        }
    }
}
