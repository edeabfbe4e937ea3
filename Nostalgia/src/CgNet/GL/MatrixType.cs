namespace CgNet.GL
{
    /// <summary>
    /// Values start at 4, above MatrixTransform's 0 to 3, so a matrix selector never reads as a
    /// transform.
    /// </summary>
    public enum MatrixType
    {
        /// <summary>Selects the model-view matrix</summary>
        ModelviewMatrix=4,
        /// <summary>Selects the projection matrix</summary>
        ProjectionMatrix=5,
        /// <summary>Selects the texture matrix</summary>
        TextureMatrix=6,
        /// <summary>Selects the concatenation of model-view and projection</summary>
        ModelviewProjectionMatrix=7,
    }
}
