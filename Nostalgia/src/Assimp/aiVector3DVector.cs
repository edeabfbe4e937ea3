/*
 * Copies a native vector list into UnconvertedVectors at construction. The size is read once and
 * converted to int, and each item is wrapped without ownership. Dispose deletes the native list
 * only when this wrapper owns it, which is the case for the per-vertex lists aiMesh builds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// One vector per vertex (positions, normals, tangents or a texture coordinate set), read once at
/// construction.
/// </summary>
public class aiVector3DVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly List<aiVector3D> UnconvertedVectors;

  internal aiVector3DVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    UnconvertedVectors = new List<aiVector3D>();
    // Convert.ToInt32 throws OverflowException if the native size does not fit in an int. A size
    // of zero gives an empty list.
    int count = Convert.ToInt32(AssimpPINVOKE.aiVector3DVector_size(swigCPtr));
    for(int i = 0; i < count; i++) {
      // Each item copies its components immediately, so the list's contents stay valid after the
      // native list is deleted.
      UnconvertedVectors.Add(new aiVector3D(AssimpPINVOKE.aiVector3DVector_getitem(swigCPtr, i), false));
    }
  }

  ~aiVector3DVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiVector3DVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
