/*
 * Holds a native vector handle and frees it on Dispose or finalization, but only when the object
 * was constructed as owner of the native memory.
 */
namespace Assimp {
using System;
using System.Runtime.InteropServices;

public class aiAnimMeshVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal aiAnimMeshVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  ~aiAnimMeshVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiAnimMeshVector(swigCPtr);
        }
        // Clearing the handle makes later Dispose calls do nothing.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
