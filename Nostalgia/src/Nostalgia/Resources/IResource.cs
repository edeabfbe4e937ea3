/*
 * Contract for a resource loaded and released; Load reports success.
 */
namespace Nostalgia.Resources
{
    public interface IResource
    {
        bool Load();
        void Unload();
    }
}
