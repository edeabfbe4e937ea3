/*
 * Copies the text of a native string into Data at construction, so Data stays readable after
 * Dispose. The native string is deleted only when this wrapper owns it. Nodes and node animations
 * create it borrowed in order to read their names.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// Copies the native string's text once at construction.
/// </summary>
public class aiString : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly string Data;

  internal aiString(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    Data = AssimpPINVOKE.aiString_Data_get(swigCPtr);
  }

  ~aiString() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiString(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
