/*
 * Turns handles to the imported scene's native structs into the numbers and addresses the managed
 * wrapper classes read, using the field offsets in AssimpNative. Scalar getters read a field in
 * place, while struct-valued getters such as names, transforms, key values and light colours
 * return the field's address inside its parent, so the wrapper can copy it later. Native arrays
 * are reached in three ways: arrays of pointers through AssimpNative.Item, inline arrays as base
 * plus index times element size, and per-vertex arrays as vector handles built by NewVector. Any
 * address into the scene stays usable only until delete_aiScene releases the import.
 */
using System;
using System.Runtime.InteropServices;

namespace Assimp
{

/// <summary>
/// The wrapper's accessors over the imported scene's native structs (read through AssimpNative).
/// A vector handle is a small block allocated here: the element count (8 bytes), then a pointer to
/// the first element in the scene's own array; delete_* of a vector frees only that block. Every
/// other owned handle is a block allocated here too, while the scene's structs belong to the scene
/// and go with aiReleaseImport.
/// </summary>
class AssimpPINVOKE {

  /// <summary>
  /// Wraps a native array and its element count in a 16-byte block laid out as VectorSize and
  /// VectorItem read it: the count as 8 bytes at offset 0, then the array pointer at offset 8. A
  /// zero array pointer, as for a mesh without normals, allocates nothing and returns zero, so a
  /// zero handle means the channel is absent.
  /// </summary>
  private static IntPtr NewVector(int count, IntPtr items) {
    if (items == IntPtr.Zero) return IntPtr.Zero;
    IntPtr vector = Marshal.AllocHGlobal(16);
    Marshal.WriteInt64(vector, count);
    Marshal.WriteIntPtr(vector, 8, items);
    return vector;
  }

  /// <summary>
  /// Reads back the 8-byte count NewVector stored; counts come from native 32-bit fields, so
  /// narrowing to uint loses nothing.
  /// </summary>
  private static uint VectorSize(HandleRef vector) {
    return (uint)Marshal.ReadInt64(vector.Handle);
  }

  /// <summary>
  /// The element's address is the stored array pointer plus index times stride; for example, index
  /// 3 with stride 12 (one aiVector3D) lies 36 bytes in. The index is not checked against the
  /// count, so callers keep it below VectorSize.
  /// </summary>
  private static IntPtr VectorItem(HandleRef vector, int index, int stride) {
    return Marshal.ReadIntPtr(vector.Handle, 8) + index * stride;
  }

  /// <summary>
  /// FreeHGlobal releases only the block allocated here; the native array the vector points to
  /// stays with the scene.
  /// </summary>
  private static void Free(HandleRef self) {
    Marshal.FreeHGlobal(self.Handle);
  }

  public static uint FloatVector_size(HandleRef self) { return VectorSize(self); }
  /// <summary>
  /// Stride 4: the elements are plain floats read in place.
  /// </summary>
  public static float FloatVector_getitem(HandleRef self, int index) { return AssimpNative.Float(VectorItem(self, index, 4), 0); }
  public static void delete_FloatVector(HandleRef self) { Free(self); }

  public static uint aiMeshVector_size(HandleRef self) { return VectorSize(self); }
  /// <summary>
  /// The elements are mesh pointers, so the slot is found with stride IntPtr.Size and then
  /// dereferenced to give the mesh itself.
  /// </summary>
  public static IntPtr aiMeshVector_getitem(HandleRef self, int index) { return AssimpNative.Pointer(VectorItem(self, index, IntPtr.Size), 0); }
  public static void delete_aiMeshVector(HandleRef self) { Free(self); }

  public static uint aiTextureVector_size(HandleRef self) { return VectorSize(self); }
  public static IntPtr aiTextureVector_getitem(HandleRef self, int index) { return AssimpNative.Pointer(VectorItem(self, index, IntPtr.Size), 0); }
  public static void delete_aiTextureVector(HandleRef self) { Free(self); }

  public static void delete_aiAnimMeshVector(HandleRef self) { Free(self); }

  public static uint aiVertexWeightVector_size(HandleRef self) { return VectorSize(self); }
  /// <summary>
  /// Vertex weights lie inline at 8-byte stride (uint id, float weight), so the slot address is
  /// itself the weight, with no dereference.
  /// </summary>
  public static IntPtr aiVertexWeightVector_getitem(HandleRef self, int index) { return VectorItem(self, index, AssimpNative.VertexWeightSize); }
  public static void delete_aiVertexWeightVector(HandleRef self) { Free(self); }

  public static uint aiVector3DVector_size(HandleRef self) { return VectorSize(self); }
  public static IntPtr aiVector3DVector_getitem(HandleRef self, int index) { return VectorItem(self, index, AssimpNative.Vector3DSize); }
  public static void delete_aiVector3DVector(HandleRef self) { Free(self); }

  public static uint aiColor4DVector_size(HandleRef self) { return VectorSize(self); }
  public static IntPtr aiColor4DVector_getitem(HandleRef self, int index) { return VectorItem(self, index, AssimpNative.Color4DSize); }
  public static void delete_aiColor4DVector(HandleRef self) { Free(self); }

  /// <summary>
  /// Its items are inner vector handles kept in the same block, zero for a channel the mesh lacks.
  /// </summary>
  public static uint aiVector3DVectorVector_size(HandleRef self) { return VectorSize(self); }
  /// <summary>
  /// Each item of this vector is a 16-byte inner vector block, a count and a pointer, laid out like
  /// a NewVector block, so the item's address serves directly as an inner vector handle. Because it
  /// lies inside the outer block, it must never be freed by itself. When its pointer at offset 8 is
  /// zero, as for texture coordinate set 5 of a mesh with two sets, zero is returned instead.
  /// </summary>
  public static IntPtr aiVector3DVectorVector_getitem(HandleRef self, int index) {
    IntPtr inner = VectorItem(self, index, 16);
    return AssimpNative.Pointer(inner, 8) == IntPtr.Zero ? IntPtr.Zero : inner;
  }
  public static void delete_aiVector3DVectorVector(HandleRef self) { Free(self); }

  /// <summary>
  /// The scene handle came from aiImportFile, so it goes back to the library through
  /// aiReleaseImport rather than to FreeHGlobal.
  /// </summary>
  public static void delete_aiScene(HandleRef self) { AssimpNative.aiReleaseImport(self.Handle); }
  public static int aiScene_mNumMeshes_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.SceneNumMeshes); }
  /// <summary>
  /// The vector wraps the scene's array of mesh pointers together with its mesh count; a scene with
  /// no mesh array yields zero.
  /// </summary>
  public static IntPtr aiScene_GetmMeshes(HandleRef self) { return NewVector(aiScene_mNumMeshes_get(self), AssimpNative.Pointer(self.Handle, AssimpNative.SceneMeshes)); }
  public static IntPtr aiScene_mRootNode_get(HandleRef self) { return AssimpNative.Pointer(self.Handle, AssimpNative.SceneRootNode); }
  public static int aiScene_mNumAnimations_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.SceneNumAnimations); }
  /// <summary>
  /// Animations are held as an array of pointers, so the index-th slot is read and returned as the
  /// aiAnimation's address.
  /// </summary>
  public static IntPtr aiScene_mAnimations_getitem(HandleRef self, int index) { return AssimpNative.Item(AssimpNative.Pointer(self.Handle, AssimpNative.SceneAnimations), index); }

  /// <summary>
  /// The name is an aiString embedded in the struct, so its address is returned and aiString reads
  /// the length-prefixed text from there.
  /// </summary>
  public static IntPtr aiAnimation_mName_get(HandleRef self) { return self.Handle + AssimpNative.AnimationName; }
  public static double aiAnimation_mDuration_get(HandleRef self) { return AssimpNative.Double(self.Handle, AssimpNative.AnimationDuration); }
  public static double aiAnimation_mTicksPerSecond_get(HandleRef self) { return AssimpNative.Double(self.Handle, AssimpNative.AnimationTicksPerSecond); }
  public static int aiAnimation_mNumChannels_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.AnimationNumChannels); }
  public static IntPtr aiAnimation_mChannels_getitem(HandleRef self, int index) { return AssimpNative.Item(AssimpNative.Pointer(self.Handle, AssimpNative.AnimationChannels), index); }
  public static void delete_aiAnimation(HandleRef self) { Free(self); }

  public static IntPtr aiNodeAnim_mNodeName_get(HandleRef self) { return self.Handle + AssimpNative.NodeAnimName; }
  public static int aiNodeAnim_mNumPositionKeys_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.NodeAnimNumPositionKeys); }
  /// <summary>
  /// Keys are stored inline, KeySize (24) bytes apart, so index 2 starts 48 bytes in; each key's
  /// time is at 0 and its value at KeyValue. The rotation and scaling getters below use the same
  /// stride.
  /// </summary>
  public static IntPtr aiNodeAnim_mPositionKeys_getitem(HandleRef self, int index) { return AssimpNative.Pointer(self.Handle, AssimpNative.NodeAnimPositionKeys) + index * AssimpNative.KeySize; }
  public static int aiNodeAnim_mNumRotationKeys_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.NodeAnimNumRotationKeys); }
  public static IntPtr aiNodeAnim_mRotationKeys_getitem(HandleRef self, int index) { return AssimpNative.Pointer(self.Handle, AssimpNative.NodeAnimRotationKeys) + index * AssimpNative.KeySize; }
  public static int aiNodeAnim_mNumScalingKeys_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.NodeAnimNumScalingKeys); }
  public static IntPtr aiNodeAnim_mScalingKeys_getitem(HandleRef self, int index) { return AssimpNative.Pointer(self.Handle, AssimpNative.NodeAnimScalingKeys) + index * AssimpNative.KeySize; }
  public static void delete_aiNodeAnim(HandleRef self) { Free(self); }

  /// <summary>
  /// The time is a double at the start of the key; the value follows at KeyValue, and its address
  /// is returned so it can be read as a vector or a quaternion.
  /// </summary>
  public static double aiVectorKey_mTime_get(HandleRef self) { return AssimpNative.Double(self.Handle, 0); }
  public static IntPtr aiVectorKey_mValue_get(HandleRef self) { return self.Handle + AssimpNative.KeyValue; }
  public static void delete_aiVectorKey(HandleRef self) { Free(self); }

  public static double aiQuatKey_mTime_get(HandleRef self) { return AssimpNative.Double(self.Handle, 0); }
  public static IntPtr aiQuatKey_mValue_get(HandleRef self) { return self.Handle + AssimpNative.KeyValue; }
  public static void delete_aiQuatKey(HandleRef self) { Free(self); }

  /// <summary>
  /// The offsets follow aiQuaternion's native order, w first and then x, y and z.
  /// </summary>
  public static float aiQuaternion_w_get(HandleRef self) { return AssimpNative.Float(self.Handle, 0); }
  public static float aiQuaternion_x_get(HandleRef self) { return AssimpNative.Float(self.Handle, 4); }
  public static float aiQuaternion_y_get(HandleRef self) { return AssimpNative.Float(self.Handle, 8); }
  public static float aiQuaternion_z_get(HandleRef self) { return AssimpNative.Float(self.Handle, 12); }
  public static void delete_aiQuaternion(HandleRef self) { Free(self); }

  public static IntPtr aiNode_mName_get(HandleRef self) { return self.Handle + AssimpNative.NodeName; }
  /// <summary>
  /// The transformation is a row-major block of 16 floats embedded in the node; its address is
  /// handed on for aiMatrix4x4 to copy.
  /// </summary>
  public static IntPtr aiNode_mTransformation_get(HandleRef self) { return self.Handle + AssimpNative.NodeTransformation; }
  public static int aiNode_mNumChildren_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.NodeNumChildren); }
  public static IntPtr aiNode_mChildren_getitem(HandleRef self, int index) { return AssimpNative.Item(AssimpNative.Pointer(self.Handle, AssimpNative.NodeChildren), index); }
  public static int aiNode_mNumMeshes_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.NodeNumMeshes); }
  /// <summary>
  /// A node's meshes are a uint array of indices into the scene's mesh list, not pointers; index 3
  /// is read 12 bytes into it.
  /// </summary>
  public static uint aiNode_mMeshes_getitem(HandleRef self, int index) { return (uint)AssimpNative.Int(AssimpNative.Pointer(self.Handle, AssimpNative.NodeMeshes), index * 4); }
  public static void delete_aiNode(HandleRef self) { Free(self); }

  public static int aiMesh_mNumVertices_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.MeshNumVertices); }
  public static int aiMesh_mNumFaces_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.MeshNumFaces); }
  public static int aiMesh_mNumBones_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.MeshNumBones); }
  /// <summary>
  /// Vertices, normals and tangents each hold one aiVector3D per vertex, so all three vectors take
  /// the vertex count; an absent normal or tangent array yields a zero handle.
  /// </summary>
  public static IntPtr aiMesh_GetmVertices(HandleRef self) { return NewVector(aiMesh_mNumVertices_get(self), AssimpNative.Pointer(self.Handle, AssimpNative.MeshVertices)); }
  public static IntPtr aiMesh_GetmNormals(HandleRef self) { return NewVector(aiMesh_mNumVertices_get(self), AssimpNative.Pointer(self.Handle, AssimpNative.MeshNormals)); }
  public static IntPtr aiMesh_GetmTangents(HandleRef self) { return NewVector(aiMesh_mNumVertices_get(self), AssimpNative.Pointer(self.Handle, AssimpNative.MeshTangents)); }
  /// <summary>
  /// mColors is an inline array of 8 pointers starting at MeshColors, and Item reads slot set at
  /// set times 8, so set 3 is read 24 bytes past MeshColors. set must stay below MaxColorSets; an
  /// unused set gives zero.
  /// </summary>
  public static IntPtr aiMesh_GetmColors(HandleRef self, int set) { return NewVector(aiMesh_mNumVertices_get(self), AssimpNative.Item(self.Handle + AssimpNative.MeshColors, set)); }

  /// <summary>
  /// One inner vector per texture coordinate set, each with one entry per vertex.
  /// </summary>
  public static IntPtr aiMesh_GetmTextureCoords(HandleRef self) {
    // A single allocation holds everything: a 16-byte outer header, then 8 inner 16-byte vectors.
    // The outer pointer refers to offset 16 of the same block, so delete_aiVector3DVectorVector
    // frees all of it at once.
    IntPtr vector = Marshal.AllocHGlobal(16 + AssimpNative.MaxTextureCoords * 16);
    Marshal.WriteInt64(vector, AssimpNative.MaxTextureCoords);
    Marshal.WriteIntPtr(vector, 8, vector + 16);
    for (int set = 0; set < AssimpNative.MaxTextureCoords; set++) {
      // Set s has its inner vector at 16 + 16s, with the count there and the pointer 8 bytes
      // later; set 2 uses offsets 48 and 56. Every set is given the vertex count, and a zero
      // pointer marks a set the mesh lacks.
      Marshal.WriteInt64(vector, 16 + set * 16, aiMesh_mNumVertices_get(self));
      Marshal.WriteIntPtr(vector, 24 + set * 16, AssimpNative.Item(self.Handle + AssimpNative.MeshTextureCoords, set));
    }
    return vector;
  }

  /// <summary>
  /// Faces are inline aiFace structs, FaceSize (16) bytes apart, so face 4 starts 64 bytes into the
  /// face array.
  /// </summary>
  public static IntPtr aiMesh_mFaces_getitem(HandleRef self, int index) { return AssimpNative.Pointer(self.Handle, AssimpNative.MeshFaces) + index * AssimpNative.FaceSize; }
  /// <summary>
  /// Bones, unlike faces, are an array of pointers, so the slot is dereferenced.
  /// </summary>
  public static IntPtr aiMesh_mBones_getitem(HandleRef self, int index) { return AssimpNative.Item(AssimpNative.Pointer(self.Handle, AssimpNative.MeshBones), index); }
  public static void delete_aiMesh(HandleRef self) { Free(self); }

  public static int aiFace_mNumIndices_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.FaceNumIndices); }
  /// <summary>
  /// mIndices points to a separate uint array; index i is read at 4i bytes into it.
  /// </summary>
  public static uint aiFace_mIndices_getitem(HandleRef self, int index) { return (uint)AssimpNative.Int(AssimpNative.Pointer(self.Handle, AssimpNative.FaceIndices), index * 4); }
  public static void delete_aiFace(HandleRef self) { Free(self); }

  public static IntPtr aiBone_mName_get(HandleRef self) { return self.Handle + AssimpNative.BoneName; }
  public static IntPtr aiBone_mOffsetMatrix_get(HandleRef self) { return self.Handle + AssimpNative.BoneOffsetMatrix; }
  /// <summary>
  /// Wraps the bone's inline aiVertexWeight array with the count read from BoneNumWeights.
  /// </summary>
  public static IntPtr aiBone_GetmWeights(HandleRef self) { return NewVector(AssimpNative.Int(self.Handle, AssimpNative.BoneNumWeights), AssimpNative.Pointer(self.Handle, AssimpNative.BoneWeights)); }
  public static void delete_aiBone(HandleRef self) { Free(self); }

  public static uint aiVertexWeight_mVertexId_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 0); }
  public static float aiVertexWeight_mWeight_get(HandleRef self) { return AssimpNative.Float(self.Handle, 4); }
  /// <summary>
  /// Builds a weight in a block allocated here, owned by the caller and freed by
  /// delete_aiVertexWeight. Its layout matches the scene's weights, so the two getters above read
  /// it too. The float goes in through Marshal.Copy because Marshal has no method that writes a
  /// single float.
  /// </summary>
  public static IntPtr new_aiVertexWeight__SWIG_1(uint pID, float pWeight) {
    IntPtr weight = Marshal.AllocHGlobal(AssimpNative.VertexWeightSize);
    Marshal.WriteInt32(weight, (int)pID);
    Marshal.Copy(new float[] { pWeight }, 0, weight + 4, 1);
    return weight;
  }
  public static void delete_aiVertexWeight(HandleRef self) { Free(self); }

  public static IntPtr aiLight_mName_get(HandleRef self) { return self.Handle + AssimpNative.LightName; }
  /// <summary>
  /// The light type is read as a plain int; vector and colour fields below are embedded structs, so
  /// only their addresses are returned.
  /// </summary>
  public static int aiLight_mType_get(HandleRef self) { return AssimpNative.Int(self.Handle, AssimpNative.LightType); }
  public static IntPtr aiLight_mPosition_get(HandleRef self) { return self.Handle + AssimpNative.LightPosition; }
  public static IntPtr aiLight_mDirection_get(HandleRef self) { return self.Handle + AssimpNative.LightDirection; }
  public static float aiLight_mAttenuationConstant_get(HandleRef self) { return AssimpNative.Float(self.Handle, AssimpNative.LightAttenuationConstant); }
  public static float aiLight_mAttenuationLinear_get(HandleRef self) { return AssimpNative.Float(self.Handle, AssimpNative.LightAttenuationLinear); }
  public static float aiLight_mAttenuationQuadratic_get(HandleRef self) { return AssimpNative.Float(self.Handle, AssimpNative.LightAttenuationQuadratic); }
  public static IntPtr aiLight_mColorDiffuse_get(HandleRef self) { return self.Handle + AssimpNative.LightColorDiffuse; }
  public static IntPtr aiLight_mColorSpecular_get(HandleRef self) { return self.Handle + AssimpNative.LightColorSpecular; }
  public static IntPtr aiLight_mColorAmbient_get(HandleRef self) { return self.Handle + AssimpNative.LightColorAmbient; }
  public static float aiLight_mAngleInnerCone_get(HandleRef self) { return AssimpNative.Float(self.Handle, AssimpNative.LightAngleInnerCone); }
  public static float aiLight_mAngleOuterCone_get(HandleRef self) { return AssimpNative.Float(self.Handle, AssimpNative.LightAngleOuterCone); }
  public static void delete_aiLight(HandleRef self) { Free(self); }

  // aiMemoryInfo: eight uints in this order.
  public static uint aiMemoryInfo_textures_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 0); }
  public static uint aiMemoryInfo_materials_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 4); }
  public static uint aiMemoryInfo_meshes_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 8); }
  public static uint aiMemoryInfo_nodes_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 12); }
  public static uint aiMemoryInfo_animations_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 16); }
  public static uint aiMemoryInfo_cameras_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 20); }
  public static uint aiMemoryInfo_lights_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 24); }
  public static uint aiMemoryInfo_total_get(HandleRef self) { return (uint)AssimpNative.Int(self.Handle, 28); }
  public static void delete_aiMemoryInfo(HandleRef self) { Free(self); }

  /// <summary>
  /// Decodes the length-prefixed UTF-8 text in place; the result is a managed copy that no longer
  /// depends on the native block.
  /// </summary>
  public static string aiString_Data_get(HandleRef self) { return AssimpNative.String(self.Handle); }
  public static void delete_aiString(HandleRef self) { Free(self); }

  /// <summary>
  /// Floats are row by row, so index is row times 4 plus column; index 7 is B4 at byte offset 28.
  /// </summary>
  public static float aiMatrix4x4_get(HandleRef self, int index) { return AssimpNative.Float(self.Handle, index * 4); }
  public static void delete_aiMatrix4x4(HandleRef self) { Free(self); }

  // aiVector3D, aiColor3D and aiColor4D: floats in x, y, z / r, g, b, a order.
  public static float aiVector3D_x_get(HandleRef self) { return AssimpNative.Float(self.Handle, 0); }
  public static float aiVector3D_y_get(HandleRef self) { return AssimpNative.Float(self.Handle, 4); }
  public static float aiVector3D_z_get(HandleRef self) { return AssimpNative.Float(self.Handle, 8); }
  public static void delete_aiVector3D(HandleRef self) { Free(self); }

  /// <summary>
  /// Shared by aiColor3D and aiColor4D; index 3, the alpha, exists only in a 4D colour.
  /// </summary>
  public static float aiColor_get(HandleRef self, int index) { return AssimpNative.Float(self.Handle, index * 4); }
  public static void delete_aiColor3D(HandleRef self) { Free(self); }
  public static void delete_aiColor4D(HandleRef self) { Free(self); }

  public static void delete_aiTexture(HandleRef self) { Free(self); }
}

}
