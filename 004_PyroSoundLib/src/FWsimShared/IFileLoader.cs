namespace FWsimShared
{
    /// <summary>
    /// Hands the sound engine the bytes of its sound files, by the name the engine builds from its
    /// sound directory and the slot's file name.
    /// </summary>
    public interface IFileLoader
    {
        bool FileExists(string fileName);

        byte[] GetFile(string fileName);
    }
}
