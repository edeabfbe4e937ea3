namespace SlimEngine
{
    /// <summary>
    /// Marks an effect parameter, whatever the type of its value.
    /// </summary>
    public interface IShaderParameter
    {
    }
}
