/// <summary>
/// Plain data record of a sound's name, volume, streamed flag and slot.
/// </summary>
internal sealed class SoundDescriptor
{
	public string Name;
	public float Volume;
	public bool Streamed;
	public SoundSlot Slot;
}
