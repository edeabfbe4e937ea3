/*
 * Holds a vertex id and weight copied from a native vertex weight when the object is constructed.
 * The public constructor allocates a new native object and takes ownership of it, so Dispose
 * deletes that object. The internal constructor may instead wrap memory owned elsewhere.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

public class aiVertexWeight : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly uint VertexId;
  public readonly float Weight;

  internal aiVertexWeight(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    // Both values are read once into readonly fields, so later changes to the native object are
    // not reflected here.
    VertexId = AssimpPINVOKE.aiVertexWeight_mVertexId_get(swigCPtr);
    Weight = AssimpPINVOKE.aiVertexWeight_mWeight_get(swigCPtr);
  }

  public aiVertexWeight(uint pID, float pWeight) : this(AssimpPINVOKE.new_aiVertexWeight__SWIG_1(pID, pWeight), true) {
  }

  ~aiVertexWeight() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiVertexWeight(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
