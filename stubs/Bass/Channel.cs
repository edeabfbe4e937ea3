// Stand-in for BASS's channel and device state: plain headless replacement. Streams, samples,
// sample channels, mixers and tempo streams are handles over this state; a channel's position
// moves as time passes (wall clock for what the device plays, pulled data for decode channels),
// attribute slides and position syncs follow the position. Sample data is silence.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Un4seen.Bass.AddOn.Enc;

namespace Un4seen.Bass
{
	internal enum ChannelKind
	{
		Stream,
		Sample,
		SampleChannel,
		Mixer,
		Tempo
	}

	internal sealed class Slide
	{
		public float From;
		public float To;
		public double Seconds;
		public double Elapsed;
	}

	internal sealed class Sync
	{
		public int Handle;
		public long Position;
		public SYNCPROC Proc;
		public IntPtr User;
	}

	internal sealed class Channel
	{
		public int Handle;
		public ChannelKind Kind;
		public BASSFlag Flags;
		public int Freq;
		public int Chans;
		public bool Float;
		/// <summary>Original bits per sample (samples only).</summary>
		public int Bits;
		/// <summary>Length in bytes; -1 for a mixer, which never ends.</summary>
		public long Length = -1;
		public long Position;
		public bool Playing;
		/// <summary>Device playback: the clock tick it started at and the frames played since.</summary>
		public long PlayTick;
		public long PlayedFrames;
		/// <summary>Samples: most channels at once.</summary>
		public int Max;
		/// <summary>A sample channel's sample, a tempo stream's source.</summary>
		public Channel Owner;
		public Channel Mixer;
		public BASSFlag MixFlags;
		public readonly List<Channel> Inputs = new List<Channel>();
		public readonly Dictionary<BASSAttribute, float> Attributes = new Dictionary<BASSAttribute, float>
		{
			{ BASSAttribute.BASS_ATTRIB_VOL, 1f },
			{ BASSAttribute.BASS_ATTRIB_PAN, 0f }
		};
		public readonly Dictionary<BASSAttribute, Slide> Slides = new Dictionary<BASSAttribute, Slide>();
		public readonly List<Sync> Syncs = new List<Sync>();
		public Encoder Encoder;

		public bool Decode
		{
			get { return (Flags & BASSFlag.BASS_STREAM_DECODE) != 0; }
		}

		public int FrameBytes
		{
			get { return Chans * (Float ? 4 : 2); }
		}

		public bool Ended
		{
			get { return Length >= 0 && Position >= Length; }
		}

		public long SecondsToBytes(double seconds)
		{
			return (long)(seconds * Freq) * FrameBytes;
		}

		public double BytesToSeconds(long bytes)
		{
			return (double)bytes / ((double)Freq * FrameBytes);
		}
	}

	/// <summary>
	/// The one output device: every call runs under one lock; position syncs that fire during a
	/// call are called after the lock is released.
	/// </summary>
	internal static class Device
	{
		static readonly object Gate = new object();
		static readonly Dictionary<int, Channel> Handles = new Dictionary<int, Channel>();
		static readonly List<KeyValuePair<Sync, int>> Pending = new List<KeyValuePair<Sync, int>>();
		static readonly Stopwatch Clock = Stopwatch.StartNew();
		static int nextHandle = 0x10000;
		[ThreadStatic]
		static BASSError error;

		public static bool Initialized;

		public static BASSError Error
		{
			get { return error; }
		}

		public static T Call<T>(Func<T> body)
		{
			T result;
			KeyValuePair<Sync, int>[] fire;
			lock (Gate)
			{
				error = BASSError.BASS_OK;
				if (Initialized)
				{
					Pump(Clock.ElapsedTicks);
				}
				result = body();
				fire = Pending.ToArray();
				Pending.Clear();
			}
			foreach (var f in fire)
			{
				f.Key.Proc(f.Key.Handle, f.Value, 0, f.Key.User);
			}
			return result;
		}

		public static T Fail<T>(BASSError code, T result)
		{
			error = code;
			return result;
		}

		public static bool Init()
		{
			if (Initialized)
			{
				return Fail(BASSError.BASS_ERROR_ALREADY, false);
			}
			Initialized = true;
			return true;
		}

		public static bool Free()
		{
			if (!Initialized)
			{
				return Fail(BASSError.BASS_ERROR_INIT, false);
			}
			foreach (Channel c in Handles.Values.ToArray())
			{
				Free(c);
			}
			Initialized = false;
			return true;
		}

		public static int Add(Channel c)
		{
			if (!Initialized)
			{
				return Fail(BASSError.BASS_ERROR_INIT, 0);
			}
			c.Handle = nextHandle++;
			Handles[c.Handle] = c;
			return c.Handle;
		}

		public static int NewHandle()
		{
			return nextHandle++;
		}

		public static Channel Get(int handle)
		{
			if (!Initialized)
			{
				return Fail<Channel>(BASSError.BASS_ERROR_INIT, null);
			}
			Channel c;
			if (!Handles.TryGetValue(handle, out c))
			{
				return Fail<Channel>(BASSError.BASS_ERROR_HANDLE, null);
			}
			return c;
		}

		public static IEnumerable<Channel> ChannelsOf(Channel sample)
		{
			return Handles.Values.Where(c => c.Owner == sample && c.Kind == ChannelKind.SampleChannel).ToArray();
		}

		public static void Free(Channel c)
		{
			if (!Handles.Remove(c.Handle))
			{
				return;
			}
			c.Playing = false;
			if (c.Mixer != null)
			{
				c.Mixer.Inputs.Remove(c);
				c.Mixer = null;
			}
			foreach (Channel input in c.Inputs)
			{
				input.Mixer = null;
			}
			c.Inputs.Clear();
			if (c.Kind == ChannelKind.Tempo && (c.Flags & BASSFlag.BASS_FX_FREESOURCE) != 0)
			{
				Free(c.Owner);
			}
			if (c.Kind == ChannelKind.Sample)
			{
				foreach (Channel s in ChannelsOf(c))
				{
					Free(s);
				}
			}
			if (c.Encoder != null)
			{
				c.Encoder.Close();
				c.Encoder = null;
			}
		}

		public static void StartPlaying(Channel c)
		{
			c.Playing = true;
			c.PlayTick = Clock.ElapsedTicks;
			c.PlayedFrames = 0;
		}

		/// <summary>Moves what the device plays on to the wall clock.</summary>
		static void Pump(long now)
		{
			foreach (Channel c in Handles.Values.ToArray())
			{
				if (c.Playing && !c.Decode && Handles.ContainsKey(c.Handle))
				{
					long frames = (long)((double)(now - c.PlayTick) * c.Freq / Stopwatch.Frequency);
					long step = frames - c.PlayedFrames;
					c.PlayedFrames = frames;
					Advance(c, step * c.FrameBytes);
				}
			}
		}

		/// <summary>
		/// Plays bytes of a channel: slides and syncs follow, a mixer plays its inputs for the same
		/// time, and a mixer input that ends stops (and is freed when added with AUTOFREE).
		/// </summary>
		public static void Advance(Channel c, long bytes)
		{
			if (c.Length >= 0)
			{
				bytes = Math.Min(bytes, c.Length - c.Position);
			}
			if (bytes > 0)
			{
				long from = c.Position;
				c.Position += bytes;
				double seconds = c.BytesToSeconds(bytes);
				foreach (Sync s in c.Syncs)
				{
					if (s.Position >= from && s.Position < c.Position)
					{
						Pending.Add(new KeyValuePair<Sync, int>(s, c.Handle));
					}
				}
				foreach (var attribute in c.Slides.Keys.ToArray())
				{
					Slide slide = c.Slides[attribute];
					slide.Elapsed += seconds;
					double part = Math.Min(1.0, slide.Elapsed / slide.Seconds);
					c.Attributes[attribute] = slide.From + (float)((slide.To - slide.From) * part);
					if (part >= 1.0)
					{
						c.Slides.Remove(attribute);
					}
				}
				foreach (Channel input in c.Inputs.ToArray())
				{
					if (input.Playing)
					{
						Advance(input, input.SecondsToBytes(seconds));
					}
				}
			}
			if (c.Ended)
			{
				c.Playing = false;
				if (c.Mixer != null && (c.MixFlags & BASSFlag.BASS_STREAM_AUTOFREE) != 0)
				{
					Free(c);
				}
			}
		}
	}
}
