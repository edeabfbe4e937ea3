/*
 * Declares an empty internal class with no members or behaviour.
 */
using SlimDX;

namespace SlimEngine
{
    class SequencerEvent
    {
    }
}
