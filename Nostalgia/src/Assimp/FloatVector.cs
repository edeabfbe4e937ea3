/*
 * Wraps a native float vector handle and copies its elements into the managed Floats list once, at
 * construction, so later changes on the native side do not show up in Floats.
 */
namespace Assimp {
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class FloatVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly List<float> Floats;

  internal FloatVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
	Floats = new List<float>();
	int count = Convert.ToInt32(AssimpPINVOKE.FloatVector_size(swigCPtr));
    for( int i = 0; i < count; i++) {
	  Floats.Add(AssimpPINVOKE.FloatVector_getitem(swigCPtr, i));
	}
  }

  ~FloatVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_FloatVector(swigCPtr);
        }
        // Zeroing the handle makes any later Dispose, including the finalizer's, skip the native
        // delete.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
