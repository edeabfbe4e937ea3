/*
 * Copies a face's index count and each vertex index, which point into its mesh's vertex arrays,
 * when constructed. After that the list is independent of native memory. Dispose frees native
 * memory only for an owning instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// The vertex indices of one face, read once at construction.
/// </summary>
public class aiFace : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly int NumIndices;
  public readonly List<uint> Indices = new List<uint>();

  internal aiFace(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    NumIndices = AssimpPINVOKE.aiFace_mNumIndices_get(swigCPtr);
    // A face with zero indices gives an empty list.
    for(int i = 0; i < NumIndices; i++) {
      Indices.Add(AssimpPINVOKE.aiFace_mIndices_getitem(swigCPtr, i));
    }
  }

  ~aiFace() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiFace(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
