/*
 * Copies an animation's name, duration and tick rate out of the native struct, and wraps each of
 * its node channels, all inside the constructor. Each channel is created as non-owning because its
 * struct belongs to the scene. Dispose frees native memory only when this object was built as its
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// An animation of the scene with its node channels, read once at construction.
/// </summary>
public class aiAnimation : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly string Name;
  public readonly double Duration;
  public readonly double TicksPerSecond;
  public readonly List<aiNodeAnim> Channels = new List<aiNodeAnim>();

  internal aiAnimation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Name = new aiString(AssimpPINVOKE.aiAnimation_mName_get(swigCPtr), false).Data;
    Duration = AssimpPINVOKE.aiAnimation_mDuration_get(swigCPtr);
    TicksPerSecond = AssimpPINVOKE.aiAnimation_mTicksPerSecond_get(swigCPtr);
    for(int i = 0; i < AssimpPINVOKE.aiAnimation_mNumChannels_get(swigCPtr); i++) {
      Channels.Add(new aiNodeAnim(AssimpPINVOKE.aiAnimation_mChannels_getitem(swigCPtr, i), false));
    }
  }

  ~aiAnimation() {
    Dispose();
  }

  /// <summary>
  /// The lock and the cleared handle make the finalizer and an explicit call free the block at most
  /// once; later calls only suppress finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiAnimation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
