using System;
using Assimp;

/// <summary>
/// Imports model files through the native library (its C API keeps no importer state); the scene
/// it returns owns the native import.
/// </summary>
public class Importer : IDisposable
{
    /// <summary>
    /// Reads the file and runs the post-processing steps within the import; null when the file
    /// can't be read or a step fails.
    /// </summary>
    public aiScene ReadFile(string pFile, aiPostProcessSteps pFlags)
    {
        IntPtr cPtr = AssimpNative.ImportFile(pFile, (uint)pFlags);
        return (cPtr == IntPtr.Zero) ? null : new aiScene(cPtr);
    }

    public void Dispose()
    {
    }
}
