/*
 * Pairs a loaded sound source with its descriptor, usage, energy range, ease-in and limit
 * settings; the constructor hands each argument to its own setter method, starting with limits.
 */
using PyroSoundLib;

internal sealed partial class SoundSlot
{
	private PyroSoundUsage usage;
	private SoundDescriptor descriptor;
	private SoundSource source;
	private SoundSource captureSource;
	private float minEnergy;
	private float maxEnergy;
	private float easeIn;
	private LimitSettings limits;

	public SoundSlot(SoundSource source, SoundDescriptor descriptor, PyroSoundUsage usage, float minEnergy, float maxEnergy, float easeIn, LimitSettings limits)
	{
		SetLimits(limits);
		SetDescriptor(descriptor);
		SetLoadedSource(source);
		SetEaseIn(easeIn);
		SetUsage(usage);
		SetMinEnergy(minEnergy);
		SetMaxEnergy(maxEnergy);
	}
}
