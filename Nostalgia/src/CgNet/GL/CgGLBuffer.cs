namespace CgNet.GL
{
    /// <summary>
    /// Utility functions for using Cg with PBO in C# code
    /// </summary>
    public static class CgGLBuffer
    {
        /// <summary>
        /// Returns the OpenGL buffer object assigned to the specified Cg buffer.
        /// </summary>
        /// <param name="buffer">the Cg buffer</param>
        /// <returns>the OpenGL buffer object ID</returns>
        public static int GetBufferObject(this Buffer buffer)
        {
            // Returns the GL buffer name Cg gives for this Cg buffer handle.
            return CgGLNativeMethods.cgGLGetBufferObject(buffer.Handle);
        }
    }
}
