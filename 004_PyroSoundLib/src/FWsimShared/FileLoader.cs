using System.IO;

namespace FWsimShared
{
    /// <summary>
    /// Reads the files from disk, at the path given (the sound directory plus the file name).
    /// </summary>
    public class FileLoader : IFileLoader
    {
        public bool FileExists(string fileName)
        {
            return File.Exists(fileName);
        }

        public byte[] GetFile(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }
    }
}
