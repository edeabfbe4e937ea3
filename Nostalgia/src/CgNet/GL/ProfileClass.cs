namespace CgNet.GL
{
    /// <summary>
    /// Shader profile classes.
    /// </summary>
    public enum ProfileClass
    {
        /// <summary>Vertex shader.</summary>
        Vertex=8,
        /// <summary>Fragment shader.</summary>
        Fragment=9,
        /// <summary>Geometry shader.</summary>
        Geometry=10,
        /// <summary>Tessellation Control shader.</summary>
        TessellationControl=11,
        /// <summary>Tessellation Evaluation shader.</summary>
        TessellationEvaluation=12,
    }
}
