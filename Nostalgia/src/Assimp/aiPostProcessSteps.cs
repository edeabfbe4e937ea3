namespace Assimp
{

/// <summary>
/// The post-processing steps of an import, at the native library's flag values.
/// </summary>
[System.Flags]
public enum aiPostProcessSteps : uint {
  CalculateTangentSpace = 0x1,
  JoinIdenticalVertices = 0x2,
  Triangulate = 0x8,
  GenerateSmoothNormals = 0x40,
  LimitBoneWeights = 0x200,
  ValidateDataStructure = 0x400,
  ImproveCacheLocality = 0x800,
  RemoveRedundantMaterials = 0x1000,
  SortByPrimitiveType = 0x8000,
  FindInvalidData = 0x20000,
  GenerateUVCoords = 0x40000,
  TransformUVCoords = 0x80000,
  FindInstances = 0x100000,
  OptimizeMeshes = 0x200000
}

}
