using Nostalgia.Objects.DrawableObjects.SurfaceObjects;

namespace Nostalgia.Objects.Animation
{
    /// <summary>
    /// One animation of an AssimpObject, as the file names and times it; the Animator plays it.
    /// </summary>
    public class BoneAnimation
    {
        public BoneAnimation(AssimpObject owner)
        {
        }

        /// <summary>
        /// The index of the animation in the model file.
        /// </summary>
        public int AnimationIndex { get; set; }

        public double DurationInTicks { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Ticks per second as the file gives them; 0 when the file leaves them open.
        /// </summary>
        public double TicksPerSecond { get; set; }
    }
}
