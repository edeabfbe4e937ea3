namespace FWsimShared
{
    /// <summary>
    /// Hands the sound engine the bytes of the file at the path it is given.
    /// </summary>
    public interface IFileLoader
    {
        bool FileExists(string fileName);

        byte[] GetFile(string fileName);
    }
}
