/*
 * Gathers static helpers: approximate vector comparison, list copying and insertion sort,
 * primitive-type conversion of vertex arrays, byte-array chunking, lock-write-unlock extensions
 * for vertex and index buffers, and slow file checks that feed texture-loading error messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections;
namespace SlimEngine
{
    public static class SlimUtility
    {
        public static bool ApproxEquals(Vector3 a, Vector3 b, float delta)
        {
            // Each component must differ by strictly less than delta, so a difference exactly
            // equal to delta counts as unequal.
            return Math.Abs(a.X - b.X) < delta && Math.Abs(a.Y - b.Y) < delta && Math.Abs(a.Z - b.Z) < delta;
        }

        public static void AddRange<T>(IList<T> list, IEnumerable<T> enumerable)
        {
            foreach (T t in enumerable)
                list.Add(t);
        }

        public static T[] ToArray<T>(IList<T> ie)
        {
            T[] t = new T[ie.Count];
            for(int i=0;i<ie.Count;i++)
                t[i]=ie[i];
            return t;
        }

        public static void InsertionSort<T>(IList<T> list, IComparer<T> comparison)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            if (comparison == null)
                throw new ArgumentNullException("comparison");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                T key = list[j];
                int i = j - 1;
                // Elements shift right only while they are strictly greater than key, so equal
                // elements keep their order and the sort is stable. For [3,1,2], j=1 moves 3 right
                // to give [1,3,2], and then j=2 gives [1,2,3].
                for (; i >= 0 && comparison.Compare(list[i], key) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        public static VertexType[] ConvertVertices<VertexType>(VertexType[] vertices, PrimitiveType sourceType, PrimitiveType destinationType) where VertexType : struct, IVertexType
        {
            // When the types match, the input array itself is returned, not a copy.
            if (sourceType == destinationType)
                return vertices;

            // Only strip-to-list is supported; every other pair throws.
            if (sourceType == PrimitiveType.TriangleStrip && destinationType == PrimitiveType.TriangleList)
            {
                VertexType[] result;
                GeometryFactory.StripToList(vertices, out result);
                return result;
            }

            throw new NotImplementedException("Vertex conversion from " + sourceType + " to " + destinationType + " is not supported.");
        }

        public static IList<byte[]> SplitIntoParts(byte[] data, int chunkSize)
        {
            List<byte[]> parts = new List<byte[]>();
            using (MemoryStream stream = new MemoryStream(chunkSize))
            {
                int nr;
                stream.Write(data, 0, data.Length);
                stream.Seek(0, SeekOrigin.Begin);
                do
                {
                    // Each chunk is read into a full-size buffer and then resized to the bytes
                    // read. So 10 bytes with chunkSize 4 give parts of 4, 4 and 2, and an empty
                    // array gives no parts.
                    byte[] chunk = new byte[chunkSize];
                    nr = stream.Read(chunk, 0, chunk.Length);
                    Array.Resize(ref chunk, nr);
                    if (nr > 0)
                    {
                        parts.Add(chunk);
                    }
                } while (nr > 0);
            }
            return parts;
        }

        public static void SetData<VertexType>(this VertexBuffer vertexBuffer, VertexType[] dxVertices) where VertexType : struct
        {
            // Offset and size 0 lock the whole buffer, and the stream is disposed before Unlock.
            using (DataStream ds = vertexBuffer.Lock(0, 0, LockFlags.None))
                ds.WriteRange(dxVertices);
            vertexBuffer.Unlock();
        }

        public static void SetData(this IndexBuffer indexBuffer, uint[] dxIndices)
        {
            using (DataStream ds = indexBuffer.Lock(0, 0, LockFlags.None))
                ds.WriteRange(dxIndices);
            indexBuffer.Unlock();
        }

        internal static bool HasFormatStencil(Format format)
        {
            // Of the formats tested here, these depth formats carry stencil bits: 8, 8 and 4
            // respectively.
            return format == Format.D24S8 || format == Format.D24SingleS8 || format == Format.D24X4S4;
        }

        /// <summary>
        /// CAUTION: THIS IS VERY SLOW. USE ONLY FOR DEBUGGING PURPOSE.
        /// </summary>
        internal static string CanReadFile(string filename)
        {
            try
            {
                // Returns the text "true" or the exception's message, so the reason can go
                // straight into an error message.
                File.ReadAllBytes(filename);
                return "true";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// CAUTION: THIS IS VERY SLOW. USE ONLY FOR DEBUGGING PURPOSE.
        /// </summary>
        internal static bool CanImageReadFile(string filename)
        {
            try {
                // Any exception while decoding the image counts as false.
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(filename))
                    return img != null;
            } catch{
                return false;
            }
        }
    }
}
