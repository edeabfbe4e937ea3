// Stand-in for SlimDX.Direct3D9.Mesh, AttributeRange, Material and ExtendedMaterial: a mesh owns a
// vertex buffer sized by its vertex format and an index buffer of 16- or 32-bit indices; it draws
// nothing.
namespace SlimDX.Direct3D9
{
	public class Mesh : ComObject
	{
		readonly int faceCount;
		AttributeRange[] attributeTable = new AttributeRange[0];

		public Mesh(Device device, int faceCount, int vertexCount, MeshFlags options, VertexFormat fvf)
		{
			this.faceCount = faceCount;
			VertexBuffer = new VertexBuffer(device, vertexCount * VertexSize(fvf), Usage.None, fvf, Pool.Managed);
			IndexBuffer = new IndexBuffer(faceCount * 3 * ((options & MeshFlags.Use32Bit) != 0 ? 4 : 2));
		}

		public VertexBuffer VertexBuffer { get; private set; }
		public IndexBuffer IndexBuffer { get; private set; }

		/// <summary>
		/// Bytes per vertex of a flexible vertex format: position (12, or 16 with rhw), normal 12,
		/// diffuse 4, specular 4 and 8 for each 2D texture coordinate set.
		/// </summary>
		static int VertexSize(VertexFormat fvf)
		{
			int f = (int)fvf;
			int size = (f & 0xE) == 0x2 ? 12 : (f & 0xE) == 0x4 ? 16 : 0;
			if ((f & 0x10) != 0) size += 12;
			if ((f & 0x40) != 0) size += 4;
			if ((f & 0x80) != 0) size += 4;
			return size + ((f >> 8) & 0xF) * 8;
		}

		/// <summary>
		/// Empty until the mesh is optimized with an attribute sort.
		/// </summary>
		public AttributeRange[] GetAttributeTable()
		{
			return attributeTable;
		}

		/// <summary>
		/// Nothing sets face attributes here, so every face has attribute 0 and sorting by
		/// attribute makes one range over all faces.
		/// </summary>
		public Result OptimizeInPlace(MeshOptimizeFlags flags)
		{
			if ((flags & MeshOptimizeFlags.AttributeSort) != 0 && faceCount > 0)
				attributeTable = new[] { new AttributeRange() };
			return Result.Record(ResultCode.Success);
		}

		public Result DrawSubset(int subset)
		{
			return Result.Record(ResultCode.Success);
		}
	}

	/// <summary>
	/// One subset of a mesh's faces; the callers only count them.
	/// </summary>
	public struct AttributeRange
	{
	}

	public struct Material
	{
		public Color4 Diffuse;
		public Color4 Ambient;
		public Color4 Specular;
		public Color4 Emissive;
		public float Power;
	}

	public struct ExtendedMaterial
	{
		public Material MaterialD3D;
		public string TextureFileName;
	}
}
