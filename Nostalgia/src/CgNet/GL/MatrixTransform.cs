namespace CgNet.GL
{
    /// <summary>
    /// Values 0 to 3 follow MatrixType's 4 to 7 and the profile classes' 8 to 12, so no two of
    /// these enums share a number.
    /// </summary>
    public enum MatrixTransform
    {
        /// <summary>The identity matrix is returned</summary>
        MatrixIdentity = 0,
        /// <summary>The transpose of the matrix is returned</summary>
        MatrixTranspose = 1,
        /// <summary>The inverse of the matrix is returned</summary>
        MatrixInverse = 2,
        /// <summary>(inverse(transpose(matrix)))</summary>
        MatrixInverseTranspose = 3,
    }
}
