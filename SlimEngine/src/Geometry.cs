/*
 * Owns one Direct3D vertex buffer and one vertex declaration for a fixed number of vertices of one
 * vertex struct, and draws them as a single batch. The constructor reads the struct's elements and
 * format. Load then creates the declaration, if none is held yet, and a buffer of
 * AllocatedVertices times the vertex size. The SetData overloads lock the buffer, write the
 * vertices and record how many are used. PrimitiveCount turns that count into a draw count for the
 * primitive type, and Render binds the buffer, format and declaration before drawing. Dispose
 * releases and nulls both objects, so a later Load builds them again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;
using FWSim;

namespace SlimEngine
{
    /// <summary>
    /// Collection of three dimensional objects
    /// </summary>
    /// <typeparam name="VertexType"></typeparam>
    public class Geometry<VertexType> : Resource, IRenderable where VertexType : struct, IVertexType
    {
        private VertexBuffer vertexBuffer;
        /// <summary>
        /// Read from the vertex struct once in the constructor and kept so Load can create the
        /// declaration again.
        /// </summary>
        private VertexElement[] elements;
        /// <summary>
        /// Usage and pool are only stored here and are passed on when Load creates the buffer.
        /// </summary>
        private Usage usage;
        private Pool pool;
        private PrimitiveType primitiveType;
        /// <summary>
        /// Set by the last SetData or WriteToBuffer call. It drives PrimitiveCount, while
        /// AllocatedVertices only sizes the buffer.
        /// </summary>
        private int usedVertices;
        private VertexDeclaration vertexDeclaration;

        public VertexBuffer VertexBuffer { get { return vertexBuffer; } }

        /// <summary>
        /// Holds SlimDX's Result.Last taken right after Load creates the buffer.
        /// </summary>
        internal Result AllocationResult { get; private set; }

        public PrimitiveType PrimitiveType
        {
            get
            {
                return primitiveType;
            }
            protected set
            {
                primitiveType = value;
            }

        }

        public Usage Usage { get { return usage; } }

        public int AllocatedVertices
        {
            get;
            private set;
        }

        /// <summary>
        /// Capacity in bytes, for example 100 vertices of a 20-byte struct give 2000.
        /// </summary>
        public int SizeInByte
        {
            get
            {
                return this.AllocatedVertices * Renderer.GetVertexSize<VertexType>();
            }
        }

        public int UsedVertexCount
        {
            get { return usedVertices; }
        }

        /// <summary>
        /// Amount of Primitives currently used. Depends on the type of Primitive and the amount of vertices actually written
        /// to this Geometry.
        /// </summary>
        public int PrimitiveCount
        {
            // Example: 7 vertices give 2 for TriangleList, 5 for TriangleStrip and 6 for
            // LineStrip. With too few vertices the strip and fan cases give 0, not a negative
            // count.
            get
            {
                if (this.primitiveType == PrimitiveType.LineList)
                {
                    return this.usedVertices / 2;
                }
                else if (this.primitiveType == PrimitiveType.TriangleList)
                {
                    return this.usedVertices / 3;
                }
                else if (this.primitiveType == PrimitiveType.TriangleStrip)
                {
                    return Math.Max(0, this.usedVertices - 2);
                }
                else if (this.primitiveType == PrimitiveType.TriangleFan)
                {
                    return Math.Max(0, this.usedVertices - 2);
                }
                else if (this.primitiveType == PrimitiveType.PointList)
                {
                    return this.usedVertices;
                }
                else if (this.primitiveType == PrimitiveType.LineStrip)
                {
                    return Math.Max(0, this.usedVertices - 1);
                }
                throw new Exception("Geometry.PrimitiveCount: Unknown Primitive Type " + this.primitiveType);
            }
        }

        public VertexDeclaration VertexDeclaration
        {
            get { return vertexDeclaration; }
            // A declaration assigned here is the one Render binds and Dispose disposes.
            set { vertexDeclaration = value; }
        }

        public VertexFormat VertexFormat
        {
            get;
            private set;
        }

        /// <summary>
        /// Geometry, collection of primitives
        /// </summary>
        /// <param name="totalVertexCount">Maximum amount of vertices of this geometry. Only this amount of vertecies can be used.</param>
        /// <param name="usage">Preference usage</param>
        /// <param name="pool"></param>
        internal Geometry(MyDevice dev, int totalVertexCount, PrimitiveType primitiveType, Usage usage, Pool pool)
            : base("Geometry " + totalVertexCount)
        {
            this.usage = usage;
            this.pool = pool;
            // These values must be set before Load runs, because it reads AllocatedVertices,
            // usage, pool, elements and VertexFormat.
            this.AllocatedVertices = totalVertexCount;
            this.primitiveType = primitiveType;
            // A default instance of the struct is created only to read its Elements and Format.
            this.elements = (new VertexType()).Elements;
            this.VertexFormat = (new VertexType()).Format;

            // Create the Vertex Buffer
            Load(dev);
        }

        /// <summary>
        /// Writes the arrays back to back from offset 0. totalCount becomes the used count as
        /// given, so it must equal the arrays' combined length: arrays of 3 and 4 vertices need 7.
        /// </summary>
        public void SetData(IList<VertexType[]> vertices, int totalCount)
        {
            if (this.vertexBuffer == null)
            {
                throw new ArgumentNullException("VB null");
            }
            else if (vertices == null)
            {
                throw new ArgumentNullException("vertices null");
            }

            this.usedVertices = totalCount;

            using (DataStream vertexData = this.vertexBuffer.Lock(0, totalCount * Marshal.SizeOf(typeof(VertexType)), LockFlags.None))
            {
                foreach (VertexType[] buffer in vertices)
                {
                    vertexData.WriteRange<VertexType>(buffer);
                }
            }

            vertexBuffer.Unlock();
        }

        /// <summary>
        /// Direct3D 9 treats offset 0 with size 0 as a lock of the whole buffer.
        /// </summary>
        public void SetData(VertexType[] vertices)
        {
            this.WriteToBuffer(0, 0, LockFlags.None, vertices);
        }

        /// <summary>
        /// usedVertices becomes vertices.Length, and the offset is not added to it, so writing 4
        /// vertices at a nonzero offset still gives a used count of 4.
        /// </summary>
        protected void WriteToBuffer(int offset, int size, LockFlags flags, VertexType[] vertices)
        {
            if (vertices == null)
            {
                throw new ArgumentException("WriteToBuffer: vertices null");
            }

            if (this.vertexBuffer == null)
            {
                throw new Exception("internal vertexBuffer object null");
            }

            this.usedVertices = vertices.Length;

            using (DataStream vertexData = this.vertexBuffer.Lock(offset, size, flags))
            {
                if (vertexData == null)
                {
                    throw new Exception("WriteToBuffer: stream null");
                }

                vertexData.WriteRange<VertexType>(vertices);
            }

            this.vertexBuffer.Unlock();
        }

        /// <summary>
        /// Binds stream 0 with the struct's stride, then the format and declaration, and draws
        /// PrimitiveCount primitives from vertex 0. If no data has been written, the count is 0.
        /// </summary>
        public void Render(Renderer renderer)
        {
            renderer.Device.SetStreamSource(0, VertexBuffer, 0, Renderer.GetVertexSize<VertexType>());
            renderer.Device.VertexFormat = VertexFormat;
            renderer.Device.VertexDeclaration = vertexDeclaration;
            renderer.Device.DrawPrimitives(this.PrimitiveType, 0, this.PrimitiveCount);
        }

        public override void Dispose()
        {
            if (VertexDeclaration != null)
            {
                this.VertexDeclaration.Dispose();
            }
            this.VertexDeclaration = null;

            if (this.vertexBuffer != null)
            {
                vertexBuffer.Dispose();
                vertexBuffer = null;
            }
        }

        /// <summary>
        /// A declaration that is already held is reused, and one is created only when none exists.
        /// </summary>
        internal override void Load(MyDevice device)
        {
            if (this.vertexDeclaration == null)
            {
                this.vertexDeclaration = new VertexDeclaration(device, this.elements);
            }

            if (this.vertexDeclaration == null)
            {
                throw new Exception("Cannot create VertexDeclaration.");
            }

            int vertexSize = Renderer.GetVertexSize<VertexType>();
            int bytes = this.AllocatedVertices * vertexSize;

            // Zero allocated vertices give zero bytes, which throws before any buffer is created.
            if (bytes == 0)
            {
                throw new Exception("Empty VB");
            }

            this.vertexBuffer = new VertexBuffer(device, bytes, usage, VertexFormat, pool);
            this.AllocationResult = Result.Last;

            // The base Load runs only after the buffer exists.
            base.Load(device);
        }
    }
}
