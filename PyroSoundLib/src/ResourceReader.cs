using System.IO;
using System.Collections.Generic;

/// <summary>
/// Holds static state only: a BinaryReader, byte buffers, counts and an int-to-string map presized
/// to 58.
/// </summary>
internal static class ResourceReader
{
	private static BinaryReader reader;
	private static byte[] buffer;
	private static short length;
	private static int numberOfKeys;
	private static byte[] keyBuffer;
	private static readonly Dictionary<int, string> headerNum2ID = new Dictionary<int, string>(58);
}
