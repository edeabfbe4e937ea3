/*
 * Checks three Module1 functions on float buffers on the stack, reading and writing them through
 * the Read and Write helpers. Each test expects a different result: eft reverses [data, data + n)
 * in place; efy returns a pointer to the first element equal to *value, or the end pointer; dzm
 * copies the range between two _Ptr-wrapped pointers into dest and returns the pointer just past
 * the last element it wrote.
 */
extern alias module1;
using Xunit;
using M = module1::Module1;
using std = module1::std;

// Module1's native structs share names with the managed Assimp wrappers, so its assembly is
// referenced under the alias module1.
public unsafe class Module1Tests
{
	static float[] Read(float* data, int count)
	{
		var values = new float[count];
		for (int i = 0; i < count; i++)
			values[i] = data[i];
		return values;
	}

	static void Write(float* data, float[] values)
	{
		for (int i = 0; i < values.Length; i++)
			data[i] = values[i];
	}

	[Fact]
	public void ReverseTurnsTheRangeAround()
	{
		float[] values = { 1, 2, 3, 4, 5 };
		float* data = stackalloc float[values.Length + 1];
		Write(data, values);
		M.eft(data, data + values.Length, default(std.random_access_iterator_tag));
		Assert.Equal(new float[] { 5, 4, 3, 2, 1 }, Read(data, values.Length));
	}

	[Theory]
	[InlineData(new float[] { 4, 7, 7, 9 }, 7f, 1)]
	[InlineData(new float[] { 4, 7, 9 }, 5f, 3)]
	public void FindStopsAtTheFirstMatchOrAtTheEnd(float[] values, float value, int index)
	{
		float* data = stackalloc float[values.Length + 1];
		Write(data, values);
		// Subtracting the pointers gives an element index: with {4, 7, 9} and 5 nothing matches,
		// so efy returns data + 3 and the index is 3.
		Assert.Equal(index, M.efy(data, data + values.Length, &value) - data);
	}

	[Fact]
	public void CopyPutsTheRangeIntoTheDestination()
	{
		float* source = stackalloc float[] { 1, 2, 3 };
		float* dest = stackalloc float[3];
		std.ic vector;
		float* end = M.dzm(&vector, new std.ct { _Ptr = source }, new std.ct { _Ptr = source + 3 }, dest);
		Assert.Equal(3, end - dest);
		Assert.Equal(new float[] { 1, 2, 3 }, Read(dest, 3));
	}
}
