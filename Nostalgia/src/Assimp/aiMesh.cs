/*
 * Copies a native mesh into managed fields once, at construction. It reads the three counts first,
 * then the per-vertex lists through Vectors, one colour slot for each possible set, the texture
 * coordinate sets, and finally the faces and bones by index. The list wrappers are given ownership
 * (true), while faces and bones are borrowed (false). Dispose, which the finalizer also calls,
 * deletes the mesh itself only when this wrapper was constructed as owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// A mesh of the scene, read once at construction. A per-vertex list the file does not give is
/// null; Colors and TextureCoords hold one entry per set, null for a set the mesh lacks.
/// </summary>
public class aiMesh : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper from being collected while a native call that receives the
  /// pointer is running.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public readonly int NumVertices;
  public readonly int NumFaces;
  public readonly int NumBones;
  public readonly List<aiVector3D> Vertices;
  public readonly List<aiVector3D> Normals;
  public readonly List<aiVector3D> Tangents;
  public readonly List<aiColor4DVector> Colors = new List<aiColor4DVector>();
  public readonly List<aiVector3DVector> TextureCoords;
  public readonly List<aiFace> Faces = new List<aiFace>();
  public readonly List<aiBone> Bones = new List<aiBone>();

  internal aiMesh(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    NumVertices = AssimpPINVOKE.aiMesh_mNumVertices_get(swigCPtr);
    NumFaces = AssimpPINVOKE.aiMesh_mNumFaces_get(swigCPtr);
    NumBones = AssimpPINVOKE.aiMesh_mNumBones_get(swigCPtr);
    Vertices = Vectors(AssimpPINVOKE.aiMesh_GetmVertices(swigCPtr));
    Normals = Vectors(AssimpPINVOKE.aiMesh_GetmNormals(swigCPtr));
    Tangents = Vectors(AssimpPINVOKE.aiMesh_GetmTangents(swigCPtr));
    // Every possible set gets an entry, so Colors.Count equals MaxColorSets and a list index is
    // the set number. A missing set is stored as null rather than skipped, which HasVertexColors
    // relies on.
    for(int set = 0; set < AssimpNative.MaxColorSets; set++) {
      IntPtr colors = AssimpPINVOKE.aiMesh_GetmColors(swigCPtr, set);
      Colors.Add((colors == IntPtr.Zero) ? null : new aiColor4DVector(colors, true));
    }
    TextureCoords = new aiVector3DVectorVector(AssimpPINVOKE.aiMesh_GetmTextureCoords(swigCPtr), true).Vector3DVectors;
    // Faces and bones are wrapped without ownership, so disposing them never deletes the mesh's
    // native memory.
    for(int i = 0; i < NumFaces; i++) {
      Faces.Add(new aiFace(AssimpPINVOKE.aiMesh_mFaces_getitem(swigCPtr, i), false));
    }
    for(int i = 0; i < NumBones; i++) {
      Bones.Add(new aiBone(AssimpPINVOKE.aiMesh_mBones_getitem(swigCPtr, i), false));
    }
  }

  ~aiMesh() {
    Dispose();
  }

  /// <summary>
  /// The flag is cleared before the delete and the handle is then zeroed. A second call, such as
  /// the one from the finalizer, therefore deletes nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiMesh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A null pointer yields a null list rather than an empty one, which is why the Has methods test
  /// for null.
  /// </summary>
  private static List<aiVector3D> Vectors(IntPtr cPtr) {
    return (cPtr == IntPtr.Zero) ? null : new aiVector3DVector(cPtr, true).UnconvertedVectors;
  }

  public bool HasPositions() {
    return Vertices != null && NumVertices > 0;
  }

  public bool HasNormals() {
    return Normals != null && NumVertices > 0;
  }

  public bool HasFaces() {
    return NumFaces > 0;
  }

  public bool HasTangents() {
    return Tangents != null && NumVertices > 0;
  }

  public bool HasBones() {
    return NumBones > 0;
  }

  /// <summary>
  /// An index beyond Colors.Count returns false instead of throwing. For example, if set 0 is
  /// present and set 3 is absent, HasVertexColors(3) is false because entry 3 is null.
  /// </summary>
  public bool HasVertexColors(uint pIndex) {
    return pIndex < Colors.Count && Colors[(int)pIndex] != null && NumVertices > 0;
  }

}

}
