// Stand-in for SlimDX.DataStream: a stream over real bytes (a locked buffer's memory, or an
// encoded image) that writes arrays of structs in their marshalled layout.
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX
{
	public class DataStream : MemoryStream
	{
		internal DataStream(byte[] buffer, int offset, int count)
			: base(buffer, offset, count, true)
		{
		}

		internal DataStream(byte[] data)
			: base(data)
		{
		}

		public void WriteRange<T>(T[] data) where T : struct
		{
			byte[] bytes = new byte[Marshal.SizeOf(typeof(T)) * data.Length];
			GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
			try
			{
				Marshal.Copy(handle.AddrOfPinnedObject(), bytes, 0, bytes.Length);
			}
			finally
			{
				handle.Free();
			}
			Write(bytes, 0, bytes.Length);
		}
	}
}
