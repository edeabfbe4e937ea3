/// <summary>
/// XORs content in place with a keystream seeded from data's first three bytes and content's
/// length, then returns that same array.
/// </summary>
internal static class ByteCipher
{
	public static byte[] XorWithKeystream(byte[] data, byte[] content)
	{
		var unk = data[1];
		var len = content.Length;
		var x1 = (byte)(len + 11 ^ unk + 7);
		var x2_1 = data[0];
		var x2_2 = data[2];
		var x2_3 = x2_2 << 8;
		var x2_4 = x2_1 | x2_3;
		var x3 = x2_4 + (x1 << 3);
		ushort x4 = 0;

		for(int i = 0; i < len; i ++)
		{
			if ((i & 1) == 0)
			{
				x3 = (x3 * 214013) + 2531011;
				x4 = (ushort)(x3 >> 16);
			}

			var x5 = (byte)x4;
			x4 >>= 8;

			var x6 = content[i];
			content[i] = (byte)(x6 ^ unk ^ (x1 + 3) ^ x5);
			// The next mask uses this byte's input value, so bytes must be processed in order.
			x1 = x6;
		}

		return content;
	}
}
