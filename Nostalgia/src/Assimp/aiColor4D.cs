/*
 * Copies red, green, blue and alpha, the floats at byte offsets 0, 4, 8 and 12 of the native
 * colour, when constructed, so the fields outlive the native memory. Dispose frees the memory only
 * for an owning instance and clears the handle, so repeated calls do nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// Copies the native colour's components once at construction.
/// </summary>
public class aiColor4D : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly float R;
  public readonly float G;
  public readonly float B;
  public readonly float A;

  internal aiColor4D(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    R = AssimpPINVOKE.aiColor_get(swigCPtr, 0);
    G = AssimpPINVOKE.aiColor_get(swigCPtr, 1);
    B = AssimpPINVOKE.aiColor_get(swigCPtr, 2);
    A = AssimpPINVOKE.aiColor_get(swigCPtr, 3);
  }

  ~aiColor4D() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiColor4D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
