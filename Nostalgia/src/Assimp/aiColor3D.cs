/*
 * Copies red, green and blue, the first three floats of the native colour, when constructed, so
 * the fields stay valid after the native memory is gone. Dispose frees the memory only for an
 * owning instance and clears the handle, so a second call, including the finalizer's, does
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// Copies the native colour's components once at construction.
/// </summary>
public class aiColor3D : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly float R;
  public readonly float G;
  public readonly float B;

  internal aiColor3D(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    R = AssimpPINVOKE.aiColor_get(swigCPtr, 0);
    G = AssimpPINVOKE.aiColor_get(swigCPtr, 1);
    B = AssimpPINVOKE.aiColor_get(swigCPtr, 2);
  }

  ~aiColor3D() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiColor3D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
