/*
 * Copies a native scene node, together with its whole subtree, once at construction. The
 * constructor reads the name, the transform and the mesh indices, then builds a wrapper for each
 * child, and each child repeats the same reads further down the tree. Because every child is
 * created without ownership, only a node constructed as owner deletes native memory in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// A node of the scene graph with its whole subtree, read once at construction; Meshes holds
/// indices into the scene's meshes.
/// </summary>
public class aiNode : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly string Name;
  public readonly aiMatrix4x4 Transformation;
  public readonly int NumMeshes;
  public readonly List<uint> Meshes = new List<uint>();
  public readonly int NumChildren;
  public readonly List<aiNode> Children = new List<aiNode>();

  internal aiNode(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Name = new aiString(AssimpPINVOKE.aiNode_mName_get(swigCPtr), false).Data;
    Transformation = new aiMatrix4x4(AssimpPINVOKE.aiNode_mTransformation_get(swigCPtr), false);
    // Meshes receives exactly NumMeshes entries, so a count of zero leaves the list empty.
    NumMeshes = AssimpPINVOKE.aiNode_mNumMeshes_get(swigCPtr);
    for(int i = 0; i < NumMeshes; i++) {
      Meshes.Add(AssimpPINVOKE.aiNode_mMeshes_getitem(swigCPtr, i));
    }
    NumChildren = AssimpPINVOKE.aiNode_mNumChildren_get(swigCPtr);
    for(int i = 0; i < NumChildren; i++) {
      // Each child runs this same constructor, so the recursion is as deep as the node tree.
      Children.Add(new aiNode(AssimpPINVOKE.aiNode_mChildren_getitem(swigCPtr, i), false));
    }
  }

  ~aiNode() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiNode(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
