/*
 * Copies a native list of bone weights into Weights at construction. The size is read once and
 * converted to int, and each item is wrapped without ownership. Dispose deletes the native list
 * only when this wrapper owns it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// The weights of a bone, read once at construction; each aiVertexWeight copies its values.
/// </summary>
public class aiVertexWeightVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly List<aiVertexWeight> Weights;

  internal aiVertexWeightVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Weights = new List<aiVertexWeight>();
    // Convert.ToInt32 throws OverflowException if the native size does not fit in an int. A size
    // of zero leaves Weights empty.
    int count = Convert.ToInt32(AssimpPINVOKE.aiVertexWeightVector_size(swigCPtr));
    for(int i = 0; i < count; i++) {
      Weights.Add(new aiVertexWeight(AssimpPINVOKE.aiVertexWeightVector_getitem(swigCPtr, i), false));
    }
  }

  ~aiVertexWeightVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiVertexWeightVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
