// Stand-in for the BASS mixer add-on (Un4seen.Bass.AddOn.Mix.BassMix): plain headless
// replacement with only the calls PyroSoundLib makes. A mixer plays its decode-channel inputs
// for as long as it plays itself (on the device's clock, or as its data is pulled).
using System;

namespace Un4seen.Bass.AddOn.Mix
{
	public static class BassMix
	{
		public static int BASS_Mixer_StreamCreate(int freq, int chans, BASSFlag flags)
		{
			return Device.Call(() =>
			{
				var m = new Channel { Kind = ChannelKind.Mixer, Flags = flags, Freq = freq, Chans = chans };
				m.Float = (flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0;
				return Device.Add(m);
			});
		}

		/// <summary>Plugs a decode channel into a mixer, where it starts playing at once.</summary>
		public static bool BASS_Mixer_StreamAddChannel(int handle, int channel, BASSFlag flags)
		{
			return Device.Call(() =>
			{
				Channel m = Device.Get(handle);
				Channel c = m == null ? null : Device.Get(channel);
				if (c == null)
				{
					return false;
				}
				if (m.Kind != ChannelKind.Mixer)
				{
					return Device.Fail(BASSError.BASS_ERROR_HANDLE, false);
				}
				if (!c.Decode)
				{
					return Device.Fail(BASSError.BASS_ERROR_DECODE, false);
				}
				if (c.Mixer != null)
				{
					return Device.Fail(BASSError.BASS_ERROR_ALREADY, false);
				}
				c.Mixer = m;
				c.MixFlags = flags;
				c.Playing = !c.Ended;
				m.Inputs.Add(c);
				return true;
			});
		}

		public static bool BASS_Mixer_ChannelPlay(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Input(handle);
				if (c == null)
				{
					return false;
				}
				c.Playing = !c.Ended;
				return true;
			});
		}

		public static bool BASS_Mixer_ChannelSetPosition(int handle, long pos)
		{
			return Device.Call(() =>
			{
				Channel c = Input(handle);
				return c != null && Bass.SetPosition(c, pos);
			});
		}

		public static long BASS_Mixer_ChannelGetPosition(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Input(handle);
				return c == null ? -1L : c.Position;
			});
		}

		/// <summary>A BASS_SYNC_POS sync is called when the channel plays the byte at pos.</summary>
		public static int BASS_Mixer_ChannelSetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user)
		{
			return Device.Call(() =>
			{
				Channel c = Input(handle);
				if (c == null)
				{
					return 0;
				}
				var s = new Sync { Handle = Device.NewHandle(), Position = param, Proc = proc, User = user };
				c.Syncs.Add(s);
				return s.Handle;
			});
		}

		public static bool BASS_Mixer_ChannelRemoveSync(int handle, int sync)
		{
			return Device.Call(() =>
			{
				Channel c = Input(handle);
				if (c == null)
				{
					return false;
				}
				return c.Syncs.RemoveAll(s => s.Handle == sync) > 0 || Device.Fail(BASSError.BASS_ERROR_HANDLE, false);
			});
		}

		static Channel Input(int handle)
		{
			Channel c = Device.Get(handle);
			if (c != null && c.Mixer == null)
			{
				return Device.Fail<Channel>(BASSError.BASS_ERROR_HANDLE, null);
			}
			return c;
		}
	}
}
