/*
 * Wraps a native mesh vector and copies each element pointer into the Meshes list at construction,
 * turning a zero pointer into a null entry. Each aiMesh is built without ownership, so only this
 * wrapper's Dispose or finalizer can free native memory, and only when it was created as owner.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Assimp
{

public class aiMeshVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly List<aiMesh> Meshes;

  internal aiMeshVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Meshes = new System.Collections.Generic.List<aiMesh>();
    // Convert.ToInt32 throws OverflowException when the native count does not fit in an int.
    int count = System.Convert.ToInt32(AssimpPINVOKE.aiMeshVector_size(swigCPtr));
    for(int i = 0; i < count; i++) {
	  IntPtr cur = AssimpPINVOKE.aiMeshVector_getitem(swigCPtr, i);
      Meshes.Add((cur == IntPtr.Zero) ? null : new aiMesh(cur, false));
    }
  }

  ~aiMeshVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiMeshVector(swigCPtr);
        }
        // Zeroing the handle makes any later Dispose call, including the finalizer's, do nothing.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
