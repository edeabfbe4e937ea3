using System.IO;

namespace FWsimShared
{
    /// <summary>
    /// Reads the file from disk at the path it is given.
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
