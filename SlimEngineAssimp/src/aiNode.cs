/*
 * Wraps a native scene-graph node and reads it afresh on each access: the transform is copied from
 * the matrix stored inline in the node, mesh indices are copied out as 4-byte values, and each
 * child is wrapped from its pointer, so walking the tree means calling mChildren recursively.
 */
using System;
using System.Collections.Generic;
using Assimp;

/// <summary>
/// A node of the scene graph, read on access; mMeshes holds indices into the scene's meshes.
/// </summary>
public class aiNode
{
    private readonly IntPtr cPtr;

    internal aiNode(IntPtr cPtr)
    {
        this.cPtr = cPtr;
    }

    public aiMatrix4x4 mTransformation
    {
        get { return new aiMatrix4x4(cPtr + AssimpNative.NodeTransformation); }
    }

    public List<uint> mMeshes
    {
        get
        {
            var meshes = new List<uint>();
            IntPtr array = AssimpNative.Pointer(cPtr, AssimpNative.NodeMeshes);
            for (int i = 0, n = AssimpNative.Int(cPtr, AssimpNative.NodeNumMeshes); i < n; i++)
                meshes.Add((uint)AssimpNative.Int(array, i * 4));
            return meshes;
        }
    }

    public List<aiNode> mChildren
    {
        get
        {
            var children = new List<aiNode>();
            IntPtr array = AssimpNative.Pointer(cPtr, AssimpNative.NodeChildren);
            for (int i = 0, n = AssimpNative.Int(cPtr, AssimpNative.NodeNumChildren); i < n; i++)
                children.Add(new aiNode(AssimpNative.Item(array, i)));
            return children;
        }
    }
}
