/*
 * Copies the position, rotation and scaling keys of one animated node into three lists, wrapping
 * each key without ownership. After that the native object is touched only by Dispose, which
 * deletes it only when the wrapper was constructed as owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// The keys of one animated node, read once at construction.
/// </summary>
public class aiNodeAnim : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly string NodeName;
  public readonly List<aiVectorKey> PositionKeys = new List<aiVectorKey>();
  public readonly List<aiQuatKey> RotationKeys = new List<aiQuatKey>();
  public readonly List<aiVectorKey> ScalingKeys = new List<aiVectorKey>();

  internal aiNodeAnim(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    NodeName = new aiString(AssimpPINVOKE.aiNodeAnim_mNodeName_get(swigCPtr), false).Data;
    // The loop bound calls into native code on every test, while the loop index is passed on as
    // the item index. A count of zero leaves the list empty.
    for(int i = 0; i < AssimpPINVOKE.aiNodeAnim_mNumPositionKeys_get(swigCPtr); i++) {
      PositionKeys.Add(new aiVectorKey(AssimpPINVOKE.aiNodeAnim_mPositionKeys_getitem(swigCPtr, i), false));
    }
    // Rotation keys are quaternion keys, whereas position and scaling keys both use aiVectorKey.
    for(int i = 0; i < AssimpPINVOKE.aiNodeAnim_mNumRotationKeys_get(swigCPtr); i++) {
      RotationKeys.Add(new aiQuatKey(AssimpPINVOKE.aiNodeAnim_mRotationKeys_getitem(swigCPtr, i), false));
    }
    for(int i = 0; i < AssimpPINVOKE.aiNodeAnim_mNumScalingKeys_get(swigCPtr); i++) {
      ScalingKeys.Add(new aiVectorKey(AssimpPINVOKE.aiNodeAnim_mScalingKeys_getitem(swigCPtr, i), false));
    }
  }

  ~aiNodeAnim() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiNodeAnim(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
