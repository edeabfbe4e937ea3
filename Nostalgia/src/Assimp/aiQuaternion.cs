/*
 * Copies W, X, Y and Z of a native quaternion into readonly floats at construction, so reading
 * them never touches native memory later. Dispose deletes the native quaternion only when this
 * wrapper owns it, and the finalizer calls the same Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// Copies the native quaternion's components once at construction.
/// </summary>
public class aiQuaternion : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly float W;
  public readonly float X;
  public readonly float Y;
  public readonly float Z;

  /// <summary>
  /// Keys construct this with cMemoryOwn false, which leaves the native memory to the key that
  /// contains it.
  /// </summary>
  internal aiQuaternion(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    W = AssimpPINVOKE.aiQuaternion_w_get(swigCPtr);
    X = AssimpPINVOKE.aiQuaternion_x_get(swigCPtr);
    Y = AssimpPINVOKE.aiQuaternion_y_get(swigCPtr);
    Z = AssimpPINVOKE.aiQuaternion_z_get(swigCPtr);
  }

  ~aiQuaternion() {
    Dispose();
  }

  /// <summary>
  /// The lock serializes concurrent calls. Because the flag is cleared before the delete, the
  /// delete runs at most once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiQuaternion(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
