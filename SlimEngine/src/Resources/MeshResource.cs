/*
 * Wraps a mesh together with its bounding box. Dispose releases the index buffer, the vertex
 * buffer and the mesh, then clears Mesh, so later calls return at once.
 */
using SlimDX.Direct3D9;
using SlimDX;

namespace SlimEngine.Resources
{
    public class MeshResource
    {
        public Mesh Mesh { get; private set; }
        public BoundingBox BoundingBox { get; set; }
        public MeshResource(Mesh m) : base()
        {
            this.Mesh = m;
        }
        public void Dispose() {
            if (Mesh == null) return;
            if (Mesh.IndexBuffer != null) Mesh.IndexBuffer.Dispose();
            if (Mesh.VertexBuffer != null) Mesh.VertexBuffer.Dispose();
            if (Mesh != null) Mesh.Dispose();
            Mesh = null;
        }
    }
}
