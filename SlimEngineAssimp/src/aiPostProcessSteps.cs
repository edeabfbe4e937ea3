/// <summary>
/// The post-processing steps of an import, at the native library's flag values.
/// </summary>
[System.Flags]
public enum aiPostProcessSteps : uint
{
    /// <summary>
    /// Each member is one bit, so steps combine with |; for example aiProcess_Triangulate |
    /// aiProcess_FlipUVs is 0x800008.
    /// </summary>
    aiProcess_CalcTangentSpace = 0x1,
    aiProcess_JoinIdenticalVertices = 0x2,
    aiProcess_MakeLeftHanded = 0x4,
    aiProcess_Triangulate = 0x8,
    aiProcess_GenSmoothNormals = 0x40,
    aiProcess_SplitLargeMeshes = 0x80,
    aiProcess_PreTransformVertices = 0x100,
    aiProcess_LimitBoneWeights = 0x200,
    aiProcess_ValidateDataStructure = 0x400,
    aiProcess_ImproveCacheLocality = 0x800,
    aiProcess_RemoveRedundantMaterials = 0x1000,
    aiProcess_SortByPType = 0x8000,
    aiProcess_FindDegenerates = 0x10000,
    aiProcess_FindInvalidData = 0x20000,
    aiProcess_GenUVCoords = 0x40000,
    aiProcess_TransformUVCoords = 0x80000,
    aiProcess_FindInstances = 0x100000,
    aiProcess_OptimizeMeshes = 0x200000,
    aiProcess_FlipUVs = 0x800000,
    /// <summary>
    /// The uint base type holds this highest bit, 0x1000000, and any mask built from these members.
    /// </summary>
    aiProcess_FlipWindingOrder = 0x1000000
}
