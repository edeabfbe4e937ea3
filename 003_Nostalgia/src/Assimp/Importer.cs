using System;

namespace Assimp
{

/// <summary>
/// Imports model files through the native library; the scene it returns owns the native import.
/// </summary>
public class Importer {

  /// <summary>
  /// Reads the file and runs the post-processing steps on it; null when the file can't be read or a
  /// step fails.
  /// </summary>
  public aiScene ReadFile(string pFile, aiPostProcessSteps pFlags) {
    // The native library opens the path as given, so Windows separators become the platform's
    // own. The steps run within the import, where ValidateDataStructure turns a file that yields
    // no mesh into a failed import (applying them to an imported empty scene crashes).
    IntPtr cPtr = AssimpNative.aiImportFile(pFile.Replace('\\', System.IO.Path.DirectorySeparatorChar), (uint)pFlags);
    return (cPtr == IntPtr.Zero) ? null : new aiScene(cPtr, true);
  }

}

}
