using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Assimp
{

/// <summary>
/// The native side of the Assimp wrappers: the real Assimp library (Debian's libassimp5,
/// libassimp.so.5) through its C API, and the offsets of the imported scene's structs as the
/// installed headers (5.2.5: ai_real is float, 1024-byte aiString, 8 colour and 8 texture
/// coordinate sets) lay them out with 64-bit pointers, alike on x86-64 and arm64. Stands alone, so
/// every wrapper over the same structs can link this one file.
/// </summary>
internal static class AssimpNative {
  private const string Library = "libassimp.so.5";

  // aiString: uint length, then the UTF-8 bytes.
  public const int StringData = 4;
  public const int StringSize = 1028;

  // aiScene
  public const int SceneRootNode = 8;
  public const int SceneNumMeshes = 16;
  public const int SceneMeshes = 24;
  public const int SceneNumMaterials = 32;
  public const int SceneMaterials = 40;
  public const int SceneNumAnimations = 48;
  public const int SceneAnimations = 56;

  // aiNode
  public const int NodeName = 0;
  public const int NodeTransformation = 1028;
  public const int NodeNumChildren = 1104;
  public const int NodeChildren = 1112;
  public const int NodeNumMeshes = 1120;
  public const int NodeMeshes = 1128;

  // aiMesh; mColors and mTextureCoords are arrays of 8 pointers.
  public const int MeshPrimitiveTypes = 0;
  public const int MeshNumVertices = 4;
  public const int MeshNumFaces = 8;
  public const int MeshVertices = 16;
  public const int MeshNormals = 24;
  public const int MeshTangents = 32;
  public const int MeshColors = 48;
  public const int MeshTextureCoords = 112;
  public const int MeshFaces = 208;
  public const int MeshNumBones = 216;
  public const int MeshBones = 224;
  public const int MeshMaterialIndex = 232;
  public const int MaxColorSets = 8;
  public const int MaxTextureCoords = 8;

  // aiFace: uint mNumIndices, uint* mIndices.
  public const int FaceNumIndices = 0;
  public const int FaceIndices = 8;
  public const int FaceSize = 16;

  // aiBone; aiVertexWeight is uint mVertexId, float mWeight.
  public const int BoneName = 0;
  public const int BoneNumWeights = 1028;
  public const int BoneWeights = 1048;
  public const int BoneOffsetMatrix = 1056;
  public const int VertexWeightSize = 8;

  // aiAnimation and aiNodeAnim; aiVectorKey and aiQuatKey are double mTime, then the value.
  public const int AnimationName = 0;
  public const int AnimationDuration = 1032;
  public const int AnimationTicksPerSecond = 1040;
  public const int AnimationNumChannels = 1048;
  public const int AnimationChannels = 1056;
  public const int NodeAnimName = 0;
  public const int NodeAnimNumPositionKeys = 1028;
  public const int NodeAnimPositionKeys = 1032;
  public const int NodeAnimNumRotationKeys = 1040;
  public const int NodeAnimRotationKeys = 1048;
  public const int NodeAnimNumScalingKeys = 1056;
  public const int NodeAnimScalingKeys = 1064;
  public const int KeyValue = 8;
  public const int KeySize = 24;

  // aiLight
  public const int LightName = 0;
  public const int LightType = 1028;
  public const int LightPosition = 1032;
  public const int LightDirection = 1044;
  public const int LightAttenuationConstant = 1068;
  public const int LightAttenuationLinear = 1072;
  public const int LightAttenuationQuadratic = 1076;
  public const int LightColorDiffuse = 1080;
  public const int LightColorSpecular = 1092;
  public const int LightColorAmbient = 1104;
  public const int LightAngleInnerCone = 1116;
  public const int LightAngleOuterCone = 1120;

  // Plain float structs: aiVector3D (x, y, z), aiColor3D (r, g, b), aiColor4D (r, g, b, a),
  // aiQuaternion (w, x, y, z), aiMatrix4x4 (a1 .. d4, row by row).
  public const int Vector3DSize = 12;
  public const int Color4DSize = 16;

  /// <summary>
  /// Imports the file and runs the post-processing steps pFlags on it; zero when either fails.
  /// </summary>
  [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
  public static extern IntPtr aiImportFile([MarshalAs(UnmanagedType.LPStr)] string pFile, uint pFlags);

  /// <summary>
  /// aiImportFile on a path written with Windows separators: the native library opens the path as
  /// given, so they become '/'. The steps run within the import, where ValidateDataStructure turns
  /// a file that yields no mesh into a failed import (applying them to an imported empty scene
  /// crashes).
  /// </summary>
  public static IntPtr ImportFile(string pFile, uint pFlags) {
    return aiImportFile(pFile.Replace('\\', '/'), pFlags);
  }

  [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
  public static extern void aiReleaseImport(IntPtr pScene);

  /// <summary>
  /// Fills pOut (four floats) with the material's colour under pKey (e.g. "$clr.diffuse", type 0,
  /// index 0); returns 0 on success.
  /// </summary>
  [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
  public static extern int aiGetMaterialColor(IntPtr pMat, [MarshalAs(UnmanagedType.LPStr)] string pKey, uint type, uint index, [Out] float[] pOut);

  [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
  public static extern int aiGetMaterialFloatArray(IntPtr pMat, [MarshalAs(UnmanagedType.LPStr)] string pKey, uint type, uint index, [Out] float[] pOut, ref uint pMax);

  /// <summary>
  /// pOut is a block of StringSize bytes, read back with String.
  /// </summary>
  [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
  public static extern int aiGetMaterialString(IntPtr pMat, [MarshalAs(UnmanagedType.LPStr)] string pKey, uint type, uint index, IntPtr pOut);

  public static int Int(IntPtr p, int offset) {
    return Marshal.ReadInt32(p, offset);
  }

  public static unsafe float Float(IntPtr p, int offset) {
    return *(float*)((byte*)p + offset);
  }

  public static unsafe double Double(IntPtr p, int offset) {
    return *(double*)((byte*)p + offset);
  }

  public static IntPtr Pointer(IntPtr p, int offset) {
    return Marshal.ReadIntPtr(p, offset);
  }

  /// <summary>
  /// The index-th entry of a native array of pointers.
  /// </summary>
  public static IntPtr Item(IntPtr array, int index) {
    return Marshal.ReadIntPtr(array, index * IntPtr.Size);
  }

  /// <summary>
  /// The text of the aiString at p.
  /// </summary>
  public static string String(IntPtr p) {
    byte[] bytes = new byte[Marshal.ReadInt32(p)];
    Marshal.Copy(p + StringData, bytes, 0, bytes.Length);
    return Encoding.UTF8.GetString(bytes);
  }
}

}
