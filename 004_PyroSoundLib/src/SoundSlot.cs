using PyroSoundLib;

internal sealed partial class SoundSlot
{
	private PyroSoundUsage usage;
	private SoundDescriptor descriptor;
	private SoundSource source;
	private SoundSource secondarySource;
	private float valueA;
	private float valueB;
	private float valueC;
	private LimitSettings limits;

	public SoundSlot(SoundSource source, SoundDescriptor descriptor, PyroSoundUsage usage, float valueA, float valueB, float valueC, LimitSettings limits)
	{
		// The setters run in a fixed order, with limits and the descriptor set before the source.
		SetLimits(limits);
		SetDescriptor(descriptor);
		SetLoadedSource(source);
		SetValueC(valueC);
		SetUsage(usage);
		SetValueA(valueA);
		SetValueB(valueB);
	}
}
