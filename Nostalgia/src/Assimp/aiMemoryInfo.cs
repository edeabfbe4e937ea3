/*
 * Wraps a native memory-usage record through a handle and copies its per-category counts
 * (textures, materials, meshes, nodes, animations, cameras, lights and a total) into readonly uint
 * fields in the constructor; the fields never change afterwards. Dispose and the finalizer share
 * one guarded path that deletes the native record only if this object owns it.
 */
using System;

namespace Assimp
{

public class aiMemoryInfo : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal aiMemoryInfo(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
    Textures = AssimpPINVOKE.aiMemoryInfo_textures_get(swigCPtr);
    Materials = AssimpPINVOKE.aiMemoryInfo_materials_get(swigCPtr);
    Meshes = AssimpPINVOKE.aiMemoryInfo_meshes_get(swigCPtr);
    Nodes = AssimpPINVOKE.aiMemoryInfo_nodes_get(swigCPtr);
    Animations = AssimpPINVOKE.aiMemoryInfo_animations_get(swigCPtr);
    Cameras = AssimpPINVOKE.aiMemoryInfo_cameras_get(swigCPtr);
    Lights = AssimpPINVOKE.aiMemoryInfo_lights_get(swigCPtr);
    Total = AssimpPINVOKE.aiMemoryInfo_total_get(swigCPtr);
  }

  /// <summary>
  /// Gives interop code the handle to pass; a null object yields a zero handle rather than an
  /// exception.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(aiMemoryInfo obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~aiMemoryInfo() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the delete and the handle zeroed, so repeated or
  /// finalizer calls never free the record twice.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiMemoryInfo(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public readonly uint Textures;
  public readonly uint Materials;
  public readonly uint Meshes;
  public readonly uint Nodes;
  public readonly uint Animations;
  public readonly uint Cameras;
  public readonly uint Lights;
  public readonly uint Total;
}

}
