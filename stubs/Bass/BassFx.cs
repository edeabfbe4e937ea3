// Stand-in for the BASS effects add-on (Un4seen.Bass.AddOn.Fx.BassFx): plain headless
// replacement with only the calls PyroSoundLib makes. A tempo stream plays its source at the
// source's own rate (the tempo is never changed).
namespace Un4seen.Bass.AddOn.Fx
{
	public static class BassFx
	{
		/// <summary>Version of this stand-in, 2.4 in BASS's packed form.</summary>
		public static int BASS_FX_GetVersion()
		{
			return 0x02040000;
		}

		/// <summary>Wraps a decode channel; BASS_FX_FREESOURCE frees the source with it.</summary>
		public static int BASS_FX_TempoCreate(int channel, BASSFlag flags)
		{
			return Device.Call(() =>
			{
				Channel source = Device.Get(channel);
				if (source == null)
				{
					return 0;
				}
				if (!source.Decode)
				{
					return Device.Fail(BASSError.BASS_ERROR_DECODE, 0);
				}
				var t = new Channel
				{
					Kind = ChannelKind.Tempo,
					Flags = flags,
					Owner = source,
					Freq = source.Freq,
					Chans = source.Chans,
					Float = source.Float,
					Length = source.Length,
					Position = source.Position
				};
				return Device.Add(t);
			});
		}
	}
}
