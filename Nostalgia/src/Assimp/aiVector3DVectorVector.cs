/*
 * Mirrors a native vector of vectors as a list of aiVector3DVector wrappers, read once when the
 * object is constructed. Inner wrappers are created with ownership false, so disposing one never
 * frees its native storage. The outer native object is deleted only by this class's Dispose, and
 * only when it was constructed as owner.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Assimp
{

public class aiVector3DVectorVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly List<aiVector3DVector> Vector3DVectors;

  internal aiVector3DVectorVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Vector3DVectors = new System.Collections.Generic.List<aiVector3DVector>();
    int count = System.Convert.ToInt32(AssimpPINVOKE.aiVector3DVectorVector_size(swigCPtr));
    for(int i = 0; i < count; i++) {
	  IntPtr cur = AssimpPINVOKE.aiVector3DVectorVector_getitem(swigCPtr, i);
      // A zero native element is kept as a null list entry, so the list indices still match the
      // native indices, e.g. the third native slot is always Vector3DVectors[2].
      Vector3DVectors.Add((cur == IntPtr.Zero) ? null : new aiVector3DVector(cur, false));
    }
  }

  ~aiVector3DVectorVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiVector3DVectorVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // SuppressFinalize runs on every Dispose, so once disposed the finalizer does not call
      // Dispose again.
      GC.SuppressFinalize(this);
    }
  }

}

}
