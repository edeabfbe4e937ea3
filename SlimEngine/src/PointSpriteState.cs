namespace SlimEngine {
    /// <summary>
    /// Specifies how points should be rendered.
    /// </summary>
    public struct PointSpriteState : State {

        /// <summary>
        /// Enables point sprites.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Scales point size based on distance (shrinks and grows point sizes).
        /// </summary>
        public bool Scale;

        /// <summary>
        /// The size of the points, when they are rendered.
        /// </summary>
        /// <remarks>
        /// range is [0, PointSizeMax]
        /// </remarks>
        public float PointSize;

        /// <summary>
        /// Minimum point size. Point size cannot be smaller than this value.
        /// </summary>
        public float PointSizeMin;

        /// <summary>
        /// Maximum point size. Point size cant be larger than this value.
        /// </summary>
        public float PointSizeMax;

        // following variables work only when Scale is true

        /// <summary>
        /// Scaling factor a
        /// </summary>
        public float PointScaleA;

        /// <summary>
        /// Scaling factor b
        /// </summary>
        public float PointScaleB;

        /// <summary>
        /// Scaling factor c
        /// </summary>
        public float PointScaleC;

        /// <summary>
        /// Defaults: sprites use size 1 clamped to [1, 64], with scaling off and all scale factors
        /// at 1.
        /// </summary>
        public PointSpriteState(bool enabled) {
            Enabled = enabled;
            Scale = false;
            PointSize = 1.0f;
            PointSizeMin = 1.0f;
            PointSizeMax = 64.0f;
            PointScaleA = PointScaleB = PointScaleC = 1.0f;
        }

        /// <summary>
        /// Compares every field exactly, including floats, so the renderer can skip redundant state
        /// changes.
        /// </summary>
        public bool Equals(PointSpriteState b) {
            PointSpriteState a = this;
            return a.Enabled == b.Enabled && a.Scale == b.Scale
                && a.PointSize == b.PointSize && a.PointSizeMin == b.PointSizeMin
                && a.PointSizeMax == b.PointSizeMax && a.PointScaleA == b.PointScaleA
                && a.PointScaleB == b.PointScaleB && a.PointScaleC == b.PointScaleC;
        }

        /// <summary>
        /// Static but not readonly, so any assignment to it changes the starting state of every
        /// renderer created afterwards.
        /// </summary>
        public static PointSpriteState None = new PointSpriteState(false);
    }
}
