// Stand-in for the BASS enumerations (flags, config options, attributes, states, errors) that
// PyroSoundLib uses: plain headless replacement, only the values it names plus the errors this
// stand-in reports.
using System;

namespace Un4seen.Bass
{
	[Flags]
	public enum BASSFlag
	{
		BASS_SAMPLE_FLOAT = 0x1,
		BASS_SAMPLE_OVER_POS = 0x2,
		BASS_STREAM_PRESCAN = 0x4,
		BASS_STREAM_AUTOFREE = 0x8,
		BASS_STREAM_DECODE = 0x10,
		BASS_MIXER_NONSTOP = 0x20,
		BASS_MIXER_DOWNMIX = 0x40,
		BASS_FX_FREESOURCE = 0x80
	}

	[Flags]
	public enum BASSInit
	{
		BASS_DEVICE_DEFAULT = 0
	}

	public enum BASSConfig
	{
		BASS_CONFIG_BUFFER,
		BASS_CONFIG_UPDATEPERIOD,
		BASS_CONFIG_UPDATETHREADS,
		BASS_CONFIG_FLOATDSP
	}

	public enum BASSAttribute
	{
		BASS_ATTRIB_VOL,
		BASS_ATTRIB_PAN
	}

	public enum BASSActive
	{
		BASS_ACTIVE_STOPPED,
		BASS_ACTIVE_PLAYING
	}

	public enum BASSSync
	{
		BASS_SYNC_POS
	}

	public enum BASSFXType
	{
		BASS_FX_BFX_COMPRESSOR2
	}

	public enum BASSError
	{
		BASS_OK,
		BASS_ERROR_INIT,
		BASS_ERROR_ALREADY,
		BASS_ERROR_DEVICE,
		BASS_ERROR_HANDLE,
		BASS_ERROR_FILEFORM,
		BASS_ERROR_DECODE,
		BASS_ERROR_NOTAVAIL,
		BASS_ERROR_POSITION,
		BASS_ERROR_NOCHAN,
		BASS_ERROR_ENDED,
		BASS_ERROR_CREATE
	}
}
