namespace Lighthouse.Window
{
    using OpenTK;

    /// <summary>
    /// One viewpoint of a CameraPath: the glide from the start pose to the end pose lasts
    /// DurationToArrival ms, then the camera holds for IdleTime ms. ElapsedTime counts the ms
    /// spent on this entry so far.
    /// </summary>
    internal class CameraSetting
    {
        internal Vector4 OriginStart { get; set; }
        internal Vector4 OriginEnd { get; set; }
        internal float YawStart { get; set; }
        internal float YawEnd { get; set; }
        internal float PitchStart { get; set; }
        internal float PitchEnd { get; set; }
        internal double IdleTime { get; set; }
        internal double DurationToArrival { get; set; }
        internal double ElapsedTime { get; set; }
    }
}
