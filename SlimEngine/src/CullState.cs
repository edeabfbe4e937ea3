using SlimDX.Direct3D9;

namespace SlimEngine
{
    /// <summary>
    /// Stores a cull mode as a value. The static instances can be modified, since the fields are
    /// neither readonly nor const.
    /// </summary>
    public struct CullState : State
    {
        public Cull Mode;

        public CullState(Cull mode)
        {
            this.Mode = mode;
        }

        /// <summary>
        /// Everything needs to be rastered
        /// </summary>
        public static CullState None = new CullState(Cull.None);

        /// <summary>
        /// Source faces counterclockwise are hidden (default)
        /// </summary>
        public static CullState Counterclockwise = new CullState(Cull.Counterclockwise);


    }
}
