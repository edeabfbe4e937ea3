namespace SlimEngine
{
    /// <summary>
    /// Marks the device state presets (alpha blending, culling, lighting, point sprites, texture
    /// filtering) that the renderer applies.
    /// </summary>
    public interface State
    {
    }
}
