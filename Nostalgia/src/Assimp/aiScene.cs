/*
 * Wraps an imported scene. The constructor reads the mesh count, then the meshes through an owning
 * aiMeshVector, then the root node (which copies the entire node tree), then each animation by
 * index. Nodes and animations are borrowed, so deleting the native scene is left to this wrapper,
 * and it does so only when constructed as owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// An imported scene, read once at construction. The wrapper that owns it releases the native scene
/// (aiReleaseImport) on Dispose; what was read stays usable.
/// </summary>
public class aiScene : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly int NumMeshes;
  public readonly List<aiMesh> Meshes;
  public readonly aiNode RootNode;
  public readonly int NumAnimations;
  public readonly List<aiAnimation> Animations = new List<aiAnimation>();

  internal aiScene(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    NumMeshes = AssimpPINVOKE.aiScene_mNumMeshes_get(swigCPtr);
    Meshes = new aiMeshVector(AssimpPINVOKE.aiScene_GetmMeshes(swigCPtr), true).Meshes;
    IntPtr rootNode = AssimpPINVOKE.aiScene_mRootNode_get(swigCPtr);
    // A null root pointer gives a null RootNode rather than an empty node, so callers must check
    // it before walking the tree.
    RootNode = (rootNode == IntPtr.Zero) ? null : new aiNode(rootNode, false);
    NumAnimations = AssimpPINVOKE.aiScene_mNumAnimations_get(swigCPtr);
    for(int i = 0; i < NumAnimations; i++) {
      Animations.Add(new aiAnimation(AssimpPINVOKE.aiScene_mAnimations_getitem(swigCPtr, i), false));
    }
  }

  ~aiScene() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiScene(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Uses the count read at construction, so this needs no native call.
  /// </summary>
  public bool HasAnimations() {
    return NumAnimations > 0;
  }

}

}
