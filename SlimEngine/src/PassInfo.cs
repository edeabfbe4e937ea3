namespace SlimEngine
{
    /// <summary>
    /// Handed to the render callback once for each pass an effect draws; it carries nothing yet.
    /// </summary>
    public class PassInfo
    {
    }
}
