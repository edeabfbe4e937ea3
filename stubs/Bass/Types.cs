// Stand-in for the BASS data types PyroSoundLib passes and reads (3D vector, sample and channel
// info, sync callback): plain headless replacement with only the fields it uses.
using System;

namespace Un4seen.Bass
{
	public delegate void SYNCPROC(int handle, int channel, int data, IntPtr user);

	public sealed class BASS_3DVECTOR
	{
		public float x;
		public float y;
		public float z;

		public BASS_3DVECTOR(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public sealed class BASS_SAMPLE
	{
		/// <summary>Length of the sample data in bytes.</summary>
		public int length;
		public int freq;
		/// <summary>Bits per sample of the original file; 0 when the format has none (Ogg Vorbis).</summary>
		public int origres;
		public int chans;
	}

	public sealed class BASS_CHANNELINFO
	{
		public int freq;
		public int chans;
	}

	public static class BassNet
	{
		/// <summary>Keeps nothing; the stand-in shows no splash either way.</summary>
		public static void Registration(string email, string registrationKey)
		{
		}
	}
}
