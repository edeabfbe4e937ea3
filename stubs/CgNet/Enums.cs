// Stand-in for the enums of the Cg runtime's CgNet wrapper that Nostalgia names: plain enums with
// only the values the stand-in and its callers use.
namespace CgNet
{
    /// <summary>Errors the runtime reports to the handler given to Cg.SetErrorHandler.</summary>
    public enum ErrorType
    {
        NoError = 0,
        /// <summary>A program source did not compile; the context's LastListing says why.</summary>
        CompilerError = 1,
    }

    /// <summary>Compile targets; GetLatestProfile picks one per profile class.</summary>
    public enum ProfileType
    {
        Unknown = 0,
        Vertex,
        Fragment,
        TessellationControl,
        TessellationEvaluation,
    }

    /// <summary>What the string given to Context.CreateProgram holds.</summary>
    public enum ProgramType
    {
        Source = 0,
    }

    /// <summary>When values set on parameters reach their programs.</summary>
    public enum ParameterSettingMode
    {
        Deferred = 1,
    }

    /// <summary>How often a buffer's data is expected to change.</summary>
    public enum BufferUsage
    {
        StreamDraw = 0,
        StaticDraw = 1,
        DynamicDraw = 2,
    }

    /// <summary>Layout of matrix data handed to a parameter.</summary>
    public enum Order
    {
        RowMajor = 0,
        ColumnMajor = 1,
    }

    /// <summary>Element type of a vertex attribute pointer.</summary>
    public enum DataType
    {
        Float = 0,
    }
}
