/// <summary>
/// Holds a single threshold, which defaults to float.MaxValue until set.
/// </summary>
internal sealed class LimitSettings
{
	public float Threshold = float.MaxValue;
}
