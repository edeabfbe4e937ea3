// Stand-in for SlimDX.BoundingBox: an axis-aligned box given by its minimum and maximum corner.
namespace SlimDX
{
	public struct BoundingBox
	{
		public Vector3 Minimum;
		public Vector3 Maximum;

		public BoundingBox(Vector3 minimum, Vector3 maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		/// <summary>
		/// The smallest box holding every point; an empty array gives an inverted box
		/// (float.MaxValue minimum, float.MinValue maximum).
		/// </summary>
		public static BoundingBox FromPoints(Vector3[] points)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			foreach (Vector3 p in points)
			{
				min = new Vector3(System.Math.Min(min.X, p.X), System.Math.Min(min.Y, p.Y), System.Math.Min(min.Z, p.Z));
				max = new Vector3(System.Math.Max(max.X, p.X), System.Math.Max(max.Y, p.Y), System.Math.Max(max.Z, p.Z));
			}
			return new BoundingBox(min, max);
		}
	}
}
