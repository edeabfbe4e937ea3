// Stand-in for BASS's file format detection: reads the format of Ogg Vorbis (identification
// header and last page's granule position) and RIFF WAVE (fmt and data chunks) file bytes, so a
// channel gets the rate, channel count and length of the data it is given. Nothing is decoded.
using System;
using System.Text;

namespace Un4seen.Bass
{
	internal sealed class MediaHeader
	{
		public int Freq;
		public int Chans;
		public long Frames;
		/// <summary>Bits per sample of a WAV file; 0 for Ogg Vorbis.</summary>
		public int Bits;

		public static MediaHeader Read(byte[] data)
		{
			if (Tag(data, 0, "OggS"))
			{
				return ReadOgg(data);
			}
			if (Tag(data, 0, "RIFF") && Tag(data, 8, "WAVE"))
			{
				return ReadWave(data);
			}
			return null;
		}

		static MediaHeader ReadOgg(byte[] data)
		{
			MediaHeader h = null;
			int serial = 0;
			int page = 0;
			while (page + 27 <= data.Length && Tag(data, page, "OggS"))
			{
				int segments = data[page + 26];
				int body = page + 27 + segments;
				if (body > data.Length)
				{
					break;
				}
				int bodyLength = 0;
				for (int i = 0; i < segments; i++)
				{
					bodyLength += data[page + 27 + i];
				}
				if (h == null)
				{
					// identification packet: type 1, "vorbis", version, channels, rate
					if (body + 16 > data.Length || data[body] != 1 || !Tag(data, body + 1, "vorbis"))
					{
						return null;
					}
					h = new MediaHeader();
					h.Chans = data[body + 11];
					h.Freq = BitConverter.ToInt32(data, body + 12);
					serial = BitConverter.ToInt32(data, page + 14);
				}
				else if (BitConverter.ToInt32(data, page + 14) == serial)
				{
					long granule = BitConverter.ToInt64(data, page + 6);
					if (granule > 0)
					{
						h.Frames = granule;
					}
				}
				page = body + bodyLength;
			}
			return h != null && h.Chans > 0 && h.Freq > 0 ? h : null;
		}

		static MediaHeader ReadWave(byte[] data)
		{
			MediaHeader h = null;
			int blockAlign = 0;
			int chunk = 12;
			while (chunk + 8 <= data.Length)
			{
				int size = BitConverter.ToInt32(data, chunk + 4);
				if (Tag(data, chunk, "fmt ") && chunk + 24 <= data.Length)
				{
					h = new MediaHeader();
					h.Chans = BitConverter.ToInt16(data, chunk + 10);
					h.Freq = BitConverter.ToInt32(data, chunk + 12);
					blockAlign = BitConverter.ToInt16(data, chunk + 20);
					h.Bits = BitConverter.ToInt16(data, chunk + 22);
				}
				else if (Tag(data, chunk, "data") && h != null && blockAlign > 0)
				{
					h.Frames = Math.Min(size, data.Length - chunk - 8) / blockAlign;
					return h.Chans > 0 && h.Freq > 0 ? h : null;
				}
				chunk += 8 + size + (size & 1);
			}
			return null;
		}

		static bool Tag(byte[] data, int offset, string tag)
		{
			return offset + tag.Length <= data.Length
				&& Encoding.ASCII.GetString(data, offset, tag.Length) == tag;
		}
	}
}
