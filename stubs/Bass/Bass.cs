// Stand-in for BASS's core API (Un4seen.Bass.Bass): plain headless replacement with only the
// calls PyroSoundLib makes. It keeps real state (handles, formats read from the file bytes,
// positions, attributes); nothing is heard and all sample data is silence.
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Un4seen.Bass
{
	public static class Bass
	{
		/// <summary>Device -1 or 1 is the one (silent) output device.</summary>
		public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
		{
			return Device.Call(() => device != -1 && device != 1
				? Device.Fail(BASSError.BASS_ERROR_DEVICE, false)
				: Device.Init());
		}

		public static bool BASS_Free()
		{
			return Device.Call(() => Device.Free());
		}

		public static bool BASS_SetConfig(BASSConfig option, int newValue)
		{
			return Device.Call(() => true);
		}

		public static bool BASS_SetConfig(BASSConfig option, bool newValue)
		{
			return BASS_SetConfig(option, newValue ? 1 : 0);
		}

		public static BASSError BASS_ErrorGetCode()
		{
			return Device.Error;
		}

		/// <summary>The stand-in does no audio processing, so its load is 0.</summary>
		public static float BASS_GetCPU()
		{
			return Device.Call(() => 0f);
		}

		public static bool BASS_Set3DPosition(BASS_3DVECTOR pos, BASS_3DVECTOR vel, BASS_3DVECTOR front, BASS_3DVECTOR top)
		{
			return Device.Call(() => Device.Initialized || Device.Fail(BASSError.BASS_ERROR_INIT, false));
		}

		public static void BASS_Apply3D()
		{
			Device.Call(() => true);
		}

		/// <summary>Opens a stream on file bytes in memory (Ogg Vorbis or WAV).</summary>
		public static int BASS_StreamCreateFile(IntPtr memory, long offset, long length, BASSFlag flags)
		{
			return Device.Call(() =>
			{
				MediaHeader h = MediaHeader.Read(Copy(memory, offset, length));
				if (h == null)
				{
					return Device.Fail(BASSError.BASS_ERROR_FILEFORM, 0);
				}
				var c = new Channel { Kind = ChannelKind.Stream, Flags = flags, Freq = h.Freq, Chans = h.Chans };
				c.Float = (flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0;
				c.Length = h.Frames * c.FrameBytes;
				return Device.Add(c);
			});
		}

		public static bool BASS_StreamFree(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return false;
				}
				if (c.Kind == ChannelKind.Sample || c.Kind == ChannelKind.SampleChannel)
				{
					return Device.Fail(BASSError.BASS_ERROR_HANDLE, false);
				}
				Device.Free(c);
				return true;
			});
		}

		/// <summary>Loads file bytes in memory as a sample (16-bit unless BASS_SAMPLE_FLOAT).</summary>
		public static int BASS_SampleLoad(IntPtr memory, long offset, int length, int max, BASSFlag flags)
		{
			return Device.Call(() =>
			{
				MediaHeader h = MediaHeader.Read(Copy(memory, offset, length));
				if (h == null)
				{
					return Device.Fail(BASSError.BASS_ERROR_FILEFORM, 0);
				}
				var s = new Channel { Kind = ChannelKind.Sample, Flags = flags, Freq = h.Freq, Chans = h.Chans, Bits = h.Bits, Max = max };
				s.Float = (flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0;
				s.Length = h.Frames * s.FrameBytes;
				return Device.Add(s);
			});
		}

		public static BASS_SAMPLE BASS_SampleGetInfo(int handle)
		{
			return Device.Call(() =>
			{
				Channel s = Sample(handle);
				return s == null ? null : new BASS_SAMPLE { length = (int)s.Length, freq = s.Freq, origres = s.Bits, chans = s.Chans };
			});
		}

		/// <summary>
		/// A new channel of the sample. Finished channels are let go; when max channels play, the
		/// one furthest along is overridden (BASS_SAMPLE_OVER_POS), unless onlyNew.
		/// </summary>
		public static int BASS_SampleGetChannel(int handle, bool onlyNew)
		{
			return Device.Call(() =>
			{
				Channel s = Sample(handle);
				if (s == null)
				{
					return 0;
				}
				var playing = Device.ChannelsOf(s).Where(c => c.Playing).ToList();
				foreach (Channel done in Device.ChannelsOf(s).Where(c => !c.Playing && (c.Ended || c.Position > 0)))
				{
					Device.Free(done);
				}
				if (playing.Count >= s.Max)
				{
					if (onlyNew || (s.Flags & BASSFlag.BASS_SAMPLE_OVER_POS) == 0)
					{
						return Device.Fail(BASSError.BASS_ERROR_NOCHAN, 0);
					}
					Device.Free(playing.OrderByDescending(c => c.Position).First());
				}
				var channel = new Channel { Kind = ChannelKind.SampleChannel, Owner = s, Freq = s.Freq, Chans = s.Chans, Float = s.Float, Length = s.Length };
				return Device.Add(channel);
			});
		}

		public static bool BASS_SampleStop(int handle)
		{
			return Device.Call(() =>
			{
				Channel s = Sample(handle);
				if (s == null)
				{
					return false;
				}
				foreach (Channel c in Device.ChannelsOf(s))
				{
					c.Playing = false;
				}
				return true;
			});
		}

		/// <summary>Starts a channel on the device; decode channels can't be played.</summary>
		public static bool BASS_ChannelPlay(int handle, bool restart)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null || c.Kind == ChannelKind.Sample)
				{
					return Device.Fail(BASSError.BASS_ERROR_HANDLE, false);
				}
				if (c.Decode)
				{
					return Device.Fail(BASSError.BASS_ERROR_DECODE, false);
				}
				if (restart || c.Ended)
				{
					c.Position = 0;
				}
				Device.StartPlaying(c);
				return true;
			});
		}

		public static bool BASS_ChannelStop(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return false;
				}
				c.Playing = false;
				return true;
			});
		}

		/// <summary>
		/// A playing channel, or a decode channel outside a mixer with data left, is active; one
		/// that ended, was stopped or freed is stopped.
		/// </summary>
		public static BASSActive BASS_ChannelIsActive(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return BASSActive.BASS_ACTIVE_STOPPED;
				}
				bool active = c.Playing || (c.Decode && c.Mixer == null && c.Kind != ChannelKind.Mixer && !c.Ended);
				return active ? BASSActive.BASS_ACTIVE_PLAYING : BASSActive.BASS_ACTIVE_STOPPED;
			});
		}

		/// <summary>Only channels the device plays have a buffer to update.</summary>
		public static bool BASS_ChannelUpdate(int handle, int length)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return false;
				}
				return c.Decode ? Device.Fail(BASSError.BASS_ERROR_NOTAVAIL, false) : true;
			});
		}

		public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return false;
				}
				c.Slides.Remove(attrib);
				c.Attributes[attrib] = value;
				return true;
			});
		}

		/// <summary>Slides the attribute to value over time ms of the channel's playback.</summary>
		public static bool BASS_ChannelSlideAttribute(int handle, BASSAttribute attrib, float value, int time)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return false;
				}
				c.Slides.Remove(attrib);
				if (time <= 0)
				{
					c.Attributes[attrib] = value;
				}
				else
				{
					c.Slides[attrib] = new Slide { From = c.Attributes[attrib], To = value, Seconds = time / 1000.0 };
				}
				return true;
			});
		}

		public static int BASS_ChannelSetFX(int handle, BASSFXType type, int priority)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return 0;
				}
				return Device.NewHandle();
			});
		}

		/// <summary>Seeks to a position in seconds.</summary>
		public static bool BASS_ChannelSetPosition(int handle, double seconds)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return false;
				}
				return SetPosition(c, c.SecondsToBytes(seconds));
			});
		}

		public static long BASS_ChannelGetLength(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return -1L;
				}
				return c.Length < 0 ? Device.Fail(BASSError.BASS_ERROR_NOTAVAIL, -1L) : c.Length;
			});
		}

		public static BASS_CHANNELINFO BASS_ChannelGetInfo(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				return c == null ? null : new BASS_CHANNELINFO { freq = c.Freq, chans = c.Chans };
			});
		}

		public static double BASS_ChannelBytes2Seconds(int handle, long pos)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				return c == null || pos < 0 ? -1.0 : c.BytesToSeconds(pos);
			});
		}

		/// <summary>Whole sample frames in the given time.</summary>
		public static long BASS_ChannelSeconds2Bytes(int handle, double pos)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				return c == null ? -1L : c.SecondsToBytes(pos);
			});
		}

		public static int BASS_ChannelGetData(int handle, byte[] buffer, int length)
		{
			return Device.Call(() =>
			{
				byte[] data = Pull(handle, Math.Min(length, buffer.Length));
				if (data == null)
				{
					return -1;
				}
				Array.Copy(data, buffer, data.Length);
				return data.Length;
			});
		}

		public static int BASS_ChannelGetData(int handle, IntPtr buffer, int length)
		{
			return Device.Call(() =>
			{
				byte[] data = Pull(handle, length);
				if (data == null)
				{
					return -1;
				}
				Marshal.Copy(data, 0, buffer, data.Length);
				return data.Length;
			});
		}

		/// <summary>
		/// Decodes whole frames of a decode channel (silence), moving it on; a mixer plays its
		/// inputs for that time and hands the data to its encoder.
		/// </summary>
		static byte[] Pull(int handle, int length)
		{
			Channel c = Device.Get(handle);
			if (c == null)
			{
				return null;
			}
			if (!c.Decode)
			{
				return Device.Fail<byte[]>(BASSError.BASS_ERROR_NOTAVAIL, null);
			}
			long n = length / c.FrameBytes * c.FrameBytes;
			if (c.Length >= 0)
			{
				n = Math.Min(n, c.Length - c.Position);
				if (n <= 0)
				{
					return Device.Fail<byte[]>(BASSError.BASS_ERROR_ENDED, null);
				}
			}
			var data = new byte[n];
			Device.Advance(c, n);
			if (c.Encoder != null)
			{
				c.Encoder.Write(data, c.Float);
			}
			return data;
		}

		internal static bool SetPosition(Channel c, long bytes)
		{
			if (bytes < 0 || (c.Length >= 0 && bytes > c.Length))
			{
				return Device.Fail(BASSError.BASS_ERROR_POSITION, false);
			}
			c.Position = bytes;
			return true;
		}

		static Channel Sample(int handle)
		{
			Channel s = Device.Get(handle);
			if (s != null && s.Kind != ChannelKind.Sample)
			{
				return Device.Fail<Channel>(BASSError.BASS_ERROR_HANDLE, null);
			}
			return s;
		}

		static byte[] Copy(IntPtr memory, long offset, long length)
		{
			var data = new byte[length];
			Marshal.Copy(new IntPtr(memory.ToInt64() + offset), data, 0, (int)length);
			return data;
		}
	}
}
