/*
 * Copies all 16 floats of a native row-major 4x4 matrix into named fields when constructed, so the
 * values outlive the scene. Letters name the row and digits the column, and each field reads the
 * float at index row times 4 plus column. Dispose frees the native block only for an owning
 * instance and clears the handle, so repeated calls do nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// Copies the native matrix once at construction; A1..A4 is its first row, A4 the x translation.
/// </summary>
public class aiMatrix4x4 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly float A1;
  public readonly float A2;
  public readonly float A3;
  public readonly float A4;
  public readonly float B1;
  public readonly float B2;
  public readonly float B3;
  public readonly float B4;
  public readonly float C1;
  public readonly float C2;
  public readonly float C3;
  public readonly float C4;
  public readonly float D1;
  public readonly float D2;
  public readonly float D3;
  public readonly float D4;

  internal aiMatrix4x4(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    // Index order follows the native layout row by row: A1..A4 are indices 0 to 3, and B4 is index
    // 7 at byte offset 28. By the same layout B4 and C4 hold the y and z translation, and D1..D4
    // form the bottom row.
    A1 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 0);
    A2 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 1);
    A3 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 2);
    A4 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 3);
    B1 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 4);
    B2 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 5);
    B3 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 6);
    B4 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 7);
    C1 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 8);
    C2 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 9);
    C3 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 10);
    C4 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 11);
    D1 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 12);
    D2 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 13);
    D3 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 14);
    D4 = AssimpPINVOKE.aiMatrix4x4_get(swigCPtr, 15);
  }

  ~aiMatrix4x4() {
    Dispose();
  }

  /// <summary>
  /// The lock and the cleared handle ensure the finalizer and an explicit call free the block at
  /// most once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiMatrix4x4(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
