using PyroSoundLib;

/// <summary>
/// The slot's setters and getters. minEnergy and maxEnergy are the energy range a variant is
/// chosen by, easeIn the ease-in (for rocket flights, the flight length in seconds). The loaded
/// source plays live; the capture source is the copy that plays into the capture mixer.
/// </summary>
internal sealed partial class SoundSlot
{
	private void SetLimits(LimitSettings value)
	{
		limits = value;
	}

	/// <summary>
	/// The slot's limits: InstanceDescription reads Threshold as the age before which an instance
	/// is not faded out.
	/// </summary>
	internal LimitSettings GetLimits()
	{
		return limits;
	}

	private void SetDescriptor(SoundDescriptor value)
	{
		descriptor = value;
	}

	internal SoundDescriptor GetDescriptor()
	{
		return descriptor;
	}

	internal string GetFileName()
	{
		return descriptor.Name;
	}

	internal float GetVolume()
	{
		return descriptor.Volume;
	}

	private void SetUsage(PyroSoundUsage value)
	{
		usage = value;
	}

	internal PyroSoundUsage GetUsage()
	{
		return usage;
	}

	internal bool IsOfUsageType(PyroSoundUsage value)
	{
		return (usage & value) == value;
	}

	private void SetMinEnergy(float value)
	{
		minEnergy = value;
	}

	internal float GetMinEnergy()
	{
		return minEnergy;
	}

	private void SetMaxEnergy(float value)
	{
		maxEnergy = value;
	}

	internal float GetMaxEnergy()
	{
		return maxEnergy;
	}

	private void SetEaseIn(float value)
	{
		easeIn = value;
	}

	internal float GetEaseIn()
	{
		return easeIn;
	}

	internal void SetLoadedSource(SoundSource value)
	{
		source = value;
	}

	internal SoundSource GetLoadedSource()
	{
		return source;
	}

	internal void SetCaptureSource(SoundSource value)
	{
		captureSource = value;
	}

	internal SoundSource GetCaptureSource()
	{
		return captureSource;
	}
}
