/*
 * Declares one parameterless Frame method for types that handle frames.
 */
namespace SlimEngine
{
    public interface IFrameHandler
    {
        void Frame();
    }
}
