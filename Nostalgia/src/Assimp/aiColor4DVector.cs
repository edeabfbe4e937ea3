/*
 * Builds the list of per-vertex colours from a vector handle: it reads the count, then wraps each
 * 16-byte element as a non-owning aiColor4D that copies its floats at once. Disposing an owning
 * instance frees only the vector block, never the colours inside the scene.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// One colour set of a mesh, one colour per vertex, read once at construction.
/// </summary>
public class aiColor4DVector : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly List<aiColor4D> Colors;

  internal aiColor4DVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Colors = new List<aiColor4D>();
    // Convert.ToInt32 throws OverflowException on a count above int.MaxValue instead of letting it
    // wrap to a negative loop bound.
    int count = Convert.ToInt32(AssimpPINVOKE.aiColor4DVector_size(swigCPtr));
    for(int i = 0; i < count; i++) {
      Colors.Add(new aiColor4D(AssimpPINVOKE.aiColor4DVector_getitem(swigCPtr, i), false));
    }
  }

  ~aiColor4DVector() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiColor4DVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
