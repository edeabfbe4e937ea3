// Stand-in for a Cg program parameter (CgNet.Parameter): plain, it keeps the last value set on it;
// nothing reaches a GPU.
using OpenTK;

namespace CgNet
{
    public class Parameter
    {
        private readonly int resourceIndex;
        private readonly int bufferIndex;
        private object value;

        internal Parameter(int resourceIndex, int bufferIndex)
        {
            this.resourceIndex = resourceIndex;
            this.bufferIndex = bufferIndex;
        }

        /// <summary>The n of an ATTRn or TEXUNITn semantic, -1 without one.</summary>
        public int ResourceIndex
        {
            get { return resourceIndex; }
        }

        /// <summary>The n of a BUFFER[n] semantic, -1 for a parameter not held in a buffer.</summary>
        public int BufferIndex
        {
            get { return bufferIndex; }
        }

        /// <summary>The last value set: a number, vector, matrix, matrix array or texture name; null until set.</summary>
        public object Value
        {
            get { return value; }
            internal set { this.value = value; }
        }

        public void Set(float x)
        {
            value = x;
        }

        public void Set(double x)
        {
            value = x;
        }

        public void Set(int x)
        {
            value = x;
        }

        public void Set(Vector2 vector)
        {
            value = vector;
        }

        public void Set(ref Vector2 vector)
        {
            value = vector;
        }

        public void Set(ref Vector3 vector)
        {
            value = vector;
        }

        public void Set(ref Vector4 vector)
        {
            value = vector;
        }

        public void SetMatrix(ref Matrix4 matrix)
        {
            value = matrix;
        }

        /// <summary>Keeps the upper-left 3x3 part, row by row.</summary>
        public void SetMatrix3x3(ref Matrix4 matrix)
        {
            value = new[]
            {
                matrix.M11, matrix.M12, matrix.M13,
                matrix.M21, matrix.M22, matrix.M23,
                matrix.M31, matrix.M32, matrix.M33
            };
        }
    }
}
