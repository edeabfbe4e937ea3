// Stand-in for SlimDX.Direct3D9.VertexBuffer, IndexBuffer, VertexDeclaration and VertexElement:
// buffers hold their real bytes, and Lock gives a stream over them.
using System;

namespace SlimDX.Direct3D9
{
	/// <summary>
	/// Stands in for Direct3D 9 vertex and index buffers as plain byte arrays:
	/// BufferMemory.Allocate records InvalidCall for a non-positive size or a dynamic managed
	/// buffer, OutOfVideoMemory above Device.VideoMemory, and leaves the buffer null, so later
	/// Locks fail too; Lock wraps a range in a writable DataStream over the same bytes, so writes
	/// land in the buffer.
	/// </summary>
	public class VertexBuffer : ComObject
	{
		readonly byte[] data;

		/// <summary>
		/// Dynamic usage is invalid in the managed pool, as in Direct3D.
		/// </summary>
		public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool)
		{
			data = BufferMemory.Allocate(sizeInBytes, (usage & Usage.Dynamic) != 0 && pool == Pool.Managed);
		}

		public DataStream Lock(int offset, int size, LockFlags flags)
		{
			return BufferMemory.Lock(data, offset, size);
		}

		public Result Unlock()
		{
			return Result.Record(ResultCode.Success);
		}
	}

	public class IndexBuffer : ComObject
	{
		readonly byte[] data;

		internal IndexBuffer(int sizeInBytes)
		{
			data = BufferMemory.Allocate(sizeInBytes, false);
		}

		public DataStream Lock(int offset, int size, LockFlags flags)
		{
			return BufferMemory.Lock(data, offset, size);
		}

		public Result Unlock()
		{
			return Result.Record(ResultCode.Success);
		}
	}

	static class BufferMemory
	{
		internal static byte[] Allocate(int sizeInBytes, bool invalid)
		{
			if (invalid || sizeInBytes <= 0)
			{
				Result.Record(ResultCode.InvalidCall);
				return null;
			}
			if (sizeInBytes > Device.VideoMemory)
			{
				Result.Record(ResultCode.OutOfVideoMemory);
				return null;
			}
			Result.Record(ResultCode.Success);
			return new byte[sizeInBytes];
		}

		/// <summary>
		/// Offset and size 0 lock the whole buffer; a size of 0 reaches to the end.
		/// </summary>
		internal static DataStream Lock(byte[] data, int offset, int size)
		{
			if (size == 0 && data != null) size = data.Length - offset;
			if (data == null || offset < 0 || size < 0 || offset + size > data.Length)
			{
				Result.Record(ResultCode.InvalidCall);
				return null;
			}
			Result.Record(ResultCode.Success);
			return new DataStream(data, offset, size);
		}
	}

	public class VertexDeclaration : ComObject
	{
		/// <summary>
		/// The element list must end with VertexElement.VertexDeclarationEnd.
		/// </summary>
		public VertexDeclaration(Device device, VertexElement[] elements)
		{
			Elements = elements;
			Result.Record(elements.Length > 0 && elements[elements.Length - 1] == VertexElement.VertexDeclarationEnd ? ResultCode.Success : ResultCode.InvalidCall);
		}

		public VertexElement[] Elements { get; private set; }
	}

	public struct VertexElement : IEquatable<VertexElement>
	{
		public short Stream;
		public short Offset;
		public DeclarationType Type;
		public DeclarationMethod Method;
		public DeclarationUsage Usage;
		public byte UsageIndex;

		public static readonly VertexElement VertexDeclarationEnd = new VertexElement(0xFF, 0, DeclarationType.Unused, DeclarationMethod.Default, 0, 0);

		public VertexElement(short stream, short offset, DeclarationType declarationType, DeclarationMethod declarationMethod, DeclarationUsage declarationUsage, byte usageIndex)
		{
			Stream = stream;
			Offset = offset;
			Type = declarationType;
			Method = declarationMethod;
			Usage = declarationUsage;
			UsageIndex = usageIndex;
		}

		public bool Equals(VertexElement other)
		{
			return Stream == other.Stream && Offset == other.Offset && Type == other.Type && Method == other.Method
				&& Usage == other.Usage && UsageIndex == other.UsageIndex;
		}

		public override bool Equals(object obj)
		{
			return obj is VertexElement && Equals((VertexElement)obj);
		}

		public override int GetHashCode()
		{
			return (Stream << 24) ^ (Offset << 8) ^ ((int)Type << 4) ^ (int)Usage ^ UsageIndex;
		}

		public static bool operator ==(VertexElement left, VertexElement right) { return left.Equals(right); }
		public static bool operator !=(VertexElement left, VertexElement right) { return !left.Equals(right); }
	}
}
