// The native Assimp structs that Module1's vectors point to. Module1 only holds and moves
// pointers to them and never reads a member, so they stay empty.
internal struct aiAnimMesh { }
internal struct aiAnimation { }
internal struct aiBone { }
internal struct aiCamera { }
internal struct aiColor4D { }
internal struct aiFace { }
internal struct aiLight { }
internal struct aiMaterial { }
internal struct aiMesh { }
internal struct aiMeshAnim { }
internal struct aiMeshKey { }
internal struct aiNode { }
internal struct aiNodeAnim { }
internal struct aiQuatKey { }
internal struct aiTexture { }
internal struct aiVector3D { }
internal struct aiVectorKey { }
internal struct aiVertexWeight { }
