using PyroSoundLib;

/// <summary>
/// The slot's setters and getters. valueA and valueB are the energy range a variant is chosen
/// by, valueC the ease-in (for rocket flights, the flight length in seconds). The loaded source
/// plays live; the capture source is the copy that plays into the capture mixer.
/// </summary>
internal sealed partial class SoundSlot
{
	private void SetLimits(LimitSettings value)
	{
		limits = value;
	}

	/// <summary>
	/// The slot's limits: InstanceDescription reads ao as the age before which an instance is not
	/// faded out.
	/// </summary>
	internal LimitSettings asq()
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

	private void SetValueA(float value)
	{
		valueA = value;
	}

	internal float GetMinEnergy()
	{
		return valueA;
	}

	private void SetValueB(float value)
	{
		valueB = value;
	}

	internal float GetMaxEnergy()
	{
		return valueB;
	}

	private void SetValueC(float value)
	{
		valueC = value;
	}

	internal float GetEaseIn()
	{
		return valueC;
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
		secondarySource = value;
	}

	internal SoundSource GetCaptureSource()
	{
		return secondarySource;
	}
}
