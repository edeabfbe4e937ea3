/*
 * Copies X, Y and Z of a native vector into readonly floats at construction. Vertex lists and keys
 * create it without ownership, so in their case Dispose only clears the handle. Native memory is
 * deleted only for a wrapper constructed as owner.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// Copies the native vector's components once at construction.
/// </summary>
public class aiVector3D : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly float X;
  public readonly float Y;
  public readonly float Z;

  internal aiVector3D(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    X = AssimpPINVOKE.aiVector3D_x_get(swigCPtr);
    Y = AssimpPINVOKE.aiVector3D_y_get(swigCPtr);
    Z = AssimpPINVOKE.aiVector3D_z_get(swigCPtr);
  }

  ~aiVector3D() {
    Dispose();
  }

  /// <summary>
  /// The lock and the zeroed handle make repeated or concurrent calls delete the vector at most
  /// once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiVector3D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
