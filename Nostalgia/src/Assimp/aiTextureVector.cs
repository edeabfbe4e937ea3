/*
 * Builds a managed snapshot of a native texture vector: the element count is read once, and each
 * slot becomes a non-owning aiTexture, or null for a zero pointer. Textures added to the native
 * vector later do not appear in the list. Dispose deletes the native vector only if this wrapper
 * owns it.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Assimp
{

public class aiTextureVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly List<aiTexture> Textures;

  internal aiTextureVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Textures = new System.Collections.Generic.List<aiTexture>();
    // The count is read before the loop, so the indices 0 to count-1 passed to getitem stay in
    // range.
    int count = System.Convert.ToInt32(AssimpPINVOKE.aiTextureVector_size(swigCPtr));
    for(int i = 0; i < count; i++) {
	  IntPtr cur = AssimpPINVOKE.aiTextureVector_getitem(swigCPtr, i);
      Textures.Add((cur == IntPtr.Zero) ? null : new aiTexture(cur, false));
    }
  }

  ~aiTextureVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before the native delete, so a second pass cannot delete twice.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiTextureVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
