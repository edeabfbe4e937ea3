// Stand-in for the BASS encoder add-on (Un4seen.Bass.AddOn.Enc.BassEnc): plain headless
// replacement with only the calls PyroSoundLib makes. BASS_ENCODE_PCM writes a WAV file from
// the data pulled through the channel; BASS_ENCODE_FP_16BIT turns float samples into 16-bit.
using System;
using System.IO;

namespace Un4seen.Bass.AddOn.Enc
{
	[Flags]
	public enum BASSEncode
	{
		BASS_ENCODE_PCM = 0x1,
		BASS_ENCODE_FP_16BIT = 0x2
	}

	public delegate void ENCODEPROC(int handle, int channel, IntPtr buffer, int length, IntPtr user);

	public static class BassEnc
	{
		/// <summary>
		/// Starts a WAV file (BASS_ENCODE_PCM only) on the channel; returns the encoder handle. proc
		/// is never called (PyroSoundLib passes none).
		/// </summary>
		public static int BASS_Encode_Start(int handle, string cmdline, BASSEncode flags, ENCODEPROC proc, IntPtr user)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return 0;
				}
				if ((flags & BASSEncode.BASS_ENCODE_PCM) == 0)
				{
					return Device.Fail(BASSError.BASS_ERROR_NOTAVAIL, 0);
				}
				if (c.Encoder != null)
				{
					return Device.Fail(BASSError.BASS_ERROR_ALREADY, 0);
				}
				int bits = c.Float && (flags & BASSEncode.BASS_ENCODE_FP_16BIT) == 0 ? 32 : 16;
				FileStream file;
				try
				{
					file = new FileStream(cmdline, FileMode.Create, FileAccess.Write);
				}
				catch (IOException)
				{
					return Device.Fail(BASSError.BASS_ERROR_CREATE, 0);
				}
				c.Encoder = new Encoder(Device.NewHandle(), file, c.Freq, c.Chans, bits);
				return c.Encoder.Handle;
			});
		}

		/// <summary>Finishes the WAV file of the channel's encoder.</summary>
		public static bool BASS_Encode_Stop(int handle)
		{
			return Device.Call(() =>
			{
				Channel c = Device.Get(handle);
				if (c == null)
				{
					return false;
				}
				if (c.Encoder == null)
				{
					return Device.Fail(BASSError.BASS_ERROR_HANDLE, false);
				}
				c.Encoder.Close();
				c.Encoder = null;
				return true;
			});
		}
	}

	/// <summary>A WAV file being written: header first, sizes filled in on Close.</summary>
	internal sealed class Encoder
	{
		public readonly int Handle;
		readonly FileStream file;
		readonly int bits;
		long dataBytes;

		public Encoder(int handle, FileStream file, int freq, int chans, int bits)
		{
			Handle = handle;
			this.file = file;
			this.bits = bits;
			var w = new BinaryWriter(file);
			w.Write(new[] { 'R', 'I', 'F', 'F' });
			w.Write(0);
			w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
			w.Write(16);
			w.Write((short)(bits == 32 ? 3 : 1));
			w.Write((short)chans);
			w.Write(freq);
			w.Write(freq * chans * bits / 8);
			w.Write((short)(chans * bits / 8));
			w.Write((short)bits);
			w.Write(new[] { 'd', 'a', 't', 'a' });
			w.Write(0);
			w.Flush();
		}

		/// <summary>Writes pulled sample data, float samples turned into 16-bit where asked.</summary>
		public void Write(byte[] data, bool isFloat)
		{
			byte[] output = data;
			if (isFloat && bits == 16)
			{
				output = new byte[data.Length / 2];
				for (int i = 0; i < data.Length / 4; i++)
				{
					float v = Math.Max(-1f, Math.Min(1f, BitConverter.ToSingle(data, i * 4)));
					short s = (short)(v * 32767);
					output[i * 2] = (byte)s;
					output[i * 2 + 1] = (byte)(s >> 8);
				}
			}
			file.Write(output, 0, output.Length);
			dataBytes += output.Length;
		}

		public void Close()
		{
			var w = new BinaryWriter(file);
			file.Position = 4;
			w.Write((int)(36 + dataBytes));
			file.Position = 40;
			w.Write((int)dataBytes);
			w.Flush();
			file.Dispose();
		}
	}
}
