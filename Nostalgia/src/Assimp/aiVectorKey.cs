/*
 * Holds one position or scaling key: its time, and a vector borrowed from the key whose components
 * are copied immediately. The key deletes native memory only if it was constructed as owner.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// A position or scaling key, copied once at construction.
/// </summary>
public class aiVectorKey : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly double Time;
  public readonly aiVector3D Value;

  internal aiVectorKey(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Time = AssimpPINVOKE.aiVectorKey_mTime_get(swigCPtr);
    // Value is created without ownership, so disposing it never frees the key's memory.
    Value = new aiVector3D(AssimpPINVOKE.aiVectorKey_mValue_get(swigCPtr), false);
  }

  ~aiVectorKey() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiVectorKey(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
