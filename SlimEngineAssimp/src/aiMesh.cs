/*
 * Wraps a native mesh pointer and reads every property afresh from native memory on each access
 * through AssimpNative offsets, so each list getter builds a new list per call and callers that
 * loop should keep the result. Vertex positions, normals and each texture coordinate set go
 * through Vectors, which sizes them by mNumVertices, while mFaces is sized by mNumFaces.
 */
using System;
using System.Collections.Generic;
using Assimp;

/// <summary>
/// A mesh of the scene, read on access. A per-vertex list the file does not give is null;
/// mTextureCoords holds one list per texture coordinate set, null for a set the mesh lacks.
/// </summary>
public class aiMesh
{
    private readonly IntPtr cPtr;

    internal aiMesh(IntPtr cPtr)
    {
        this.cPtr = cPtr;
    }

    public aiPrimitiveType mPrimitiveTypes
    {
        get { return (aiPrimitiveType)AssimpNative.Int(cPtr, AssimpNative.MeshPrimitiveTypes); }
    }

    public uint mMaterialIndex
    {
        get { return (uint)AssimpNative.Int(cPtr, AssimpNative.MeshMaterialIndex); }
    }

    public uint mNumFaces
    {
        get { return (uint)AssimpNative.Int(cPtr, AssimpNative.MeshNumFaces); }
    }

    public uint mNumVertices
    {
        get { return (uint)AssimpNative.Int(cPtr, AssimpNative.MeshNumVertices); }
    }

    public List<aiVector3D> mVertices
    {
        get { return Vectors(AssimpNative.Pointer(cPtr, AssimpNative.MeshVertices)); }
    }

    public List<aiVector3D> mNormals
    {
        get { return Vectors(AssimpNative.Pointer(cPtr, AssimpNative.MeshNormals)); }
    }

    public List<List<aiVector3D>> mTextureCoords
    {
        get
        {
            var sets = new List<List<aiVector3D>>();
            // The loop always runs MaxTextureCoords times, so the list has that many entries
            // however many sets the mesh has; Item reads the set-th pointer of the pointer array
            // stored inline at cPtr + MeshTextureCoords.
            for (int set = 0; set < AssimpNative.MaxTextureCoords; set++)
                sets.Add(Vectors(AssimpNative.Item(cPtr + AssimpNative.MeshTextureCoords, set)));
            return sets;
        }
    }

    public List<aiFace> mFaces
    {
        get
        {
            var faces = new List<aiFace>();
            IntPtr array = AssimpNative.Pointer(cPtr, AssimpNative.MeshFaces);
            for (int i = 0, n = (int)mNumFaces; i < n; i++)
                faces.Add(new aiFace(array + i * AssimpNative.FaceSize));
            return faces;
        }
    }

    private List<aiVector3D> Vectors(IntPtr array)
    {
        // A null native array gives null, not an empty list.
        if (array == IntPtr.Zero)
            return null;
        var vectors = new List<aiVector3D>();
        for (int i = 0, n = (int)mNumVertices; i < n; i++)
            vectors.Add(new aiVector3D(array + i * AssimpNative.Vector3DSize));
        return vectors;
    }
}
