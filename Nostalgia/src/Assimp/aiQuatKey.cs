/*
 * Holds one rotation key: its time and a quaternion copied from native memory. Value wraps the
 * key's quaternion without ownership, so disposing it frees nothing. The key itself deletes native
 * memory only if it was constructed as owner.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// A rotation key, copied once at construction.
/// </summary>
public class aiQuatKey : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly double Time;
  public readonly aiQuaternion Value;

  internal aiQuatKey(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Time = AssimpPINVOKE.aiQuatKey_mTime_get(swigCPtr);
    Value = new aiQuaternion(AssimpPINVOKE.aiQuatKey_mValue_get(swigCPtr), false);
  }

  ~aiQuatKey() {
    Dispose();
  }

  /// <summary>
  /// After the handle is zeroed, any later call, including the finalizer's, only suppresses
  /// finalization again.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiQuatKey(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
