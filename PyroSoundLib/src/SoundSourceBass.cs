using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SlimDX;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;
using FWSim.UI;
using PyroSoundLib;

/// <summary>
/// Plays a preloaded sample; every play gets a fresh channel, so no instances are tracked and
/// NrInstances is always 0.
/// </summary>
internal sealed class SampleSource : SoundSource
{
	int scSampleHandle = 0;


	public override int NrInstances
	{
		get
		{
			return 0;
		}
	}


	// Sample Sound Source
	internal SampleSource(string name, PyroSoundEngine engine, float defaultvol, int sample, SoundSlot slot)
		: base(name, engine, defaultvol, slot)
	{
		scSampleHandle = sample;
		Debug.Assert(sample != 0);
		var info = Bass.BASS_SampleGetInfo(sample);
		if (info.origres != 0)
		{
			Duration = (float)info.length / (info.freq * info.chans * info.origres / 8);
		}
	}


	internal override void PlayInstance(bool useCamPosition, Vector3 position, float volume, float timepos, float pan, bool needSync)
	{
		// The second argument false means a new channel is requested rather than one being reused.
		int handle = Bass.BASS_SampleGetChannel(scSampleHandle, false); //everytime we want to play a sample we need a new channel

		Bass.BASS_ChannelSetAttribute(handle, BASSAttribute.BASS_ATTRIB_VOL, volume * DefaultVolume);
		Bass.BASS_ChannelSetAttribute(handle, BASSAttribute.BASS_ATTRIB_PAN, pan);

		// A zero offset skips the seek, so playback starts from the beginning.
		if (timepos != 0)
		{
			Bass.BASS_ChannelSetPosition(handle, timepos);
		}
		Bass.BASS_ChannelPlay(handle, true);

		// The sync callback is called once, straight away, with -1 as the sync handle instead of
		// being registered on the channel.
		if (SyncProc != null)
		{
			SyncProc(-1, handle, 0, IntPtr.Zero);
		}
	}

	public override WaveData GetFirstChannelData()
	{
		throw new NotSupportedException("Channel data is not available for samples.");
	}


	public override void StopPlaying()
	{
		// This stops every channel created from this sample, not only the latest one.
		Bass.BASS_SampleStop(scSampleHandle);
		base.StopPlaying();
	}


	public override void FreeDeadInstances()
	{
	}


	// Can't set the attributes of a sound sample
	public override void FadeOut(int handle, float time)
	{
	}

	internal override void StopInstance(
		int handle)
	{
	}
}


/// <summary>
/// Plays decoded streams through the engine mixer. Each play adds an InstanceDescription that
/// FreeDeadInstances later removes once it has stopped.
/// </summary>
internal sealed class StreamSource : SoundSource
{
	long scLength;
	GCHandle scHandle;
	IntPtr scPointer;
	int activeStream;
	int activeSyncHandle;

	public StreamSource(string name, PyroSoundEngine engine, float defaultvol, float duration, GCHandle handle, long length, SoundSlot slot)
		: base(name, engine, defaultvol, slot)
	{
		Duration = duration;
		scLength = length;
		scHandle = handle;
		// The address is only valid while the handle stays pinned; Dispose frees it.
		scPointer = handle.AddrOfPinnedObject();
	}


	public override int NrInstances
	{
		get
		{
			return Instances.Count;
		}
	}


	public override void FadeOut(int handle, float time)
	{
		Bass.BASS_ChannelSlideAttribute(handle, BASSAttribute.BASS_ATTRIB_VOL, 0f, (int)Math.Round(time * 1000f));
	}


	internal override void StopInstance(
		int handle)
	{
		Bass.BASS_ChannelStop(handle);
	}


	internal  unsafe override void PlayInstance(bool useCamPosition,Vector3 sourceWorldPosition, float volume, float startOffset_sec, float pan, bool needSync)
	{
		// Create an OGG stream
		// Open a stream and pass it to the mixer
		int lastStream = activeStream;
		activeStream = CreateInternalOggStream(useCamPosition);

		if (engine.frameLabel != null)
		{
			KeyEntryForm.ValidateLicense(engine.frameLabel);
			engine.frameLabel = null;
		}

		if (activeStream != 0)
		{
			// The tempo stream takes ownership of the source stream. BASS_FX_FREESOURCE frees the
			// source when the tempo stream is freed.
			activeStream = BassFx.BASS_FX_TempoCreate(activeStream, BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_FX_FREESOURCE);
			BassMix.BASS_Mixer_StreamAddChannel( //This function adds a source stream to a mixer
				engine.Mixer, activeStream, BASSFlag.BASS_MIXER_DOWNMIX | BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_STREAM_AUTOFREE | BASSFlag.BASS_SAMPLE_FLOAT);
			// Seek to the start position of the streaming
			long startPos = Bass.BASS_ChannelSeconds2Bytes(activeStream, startOffset_sec);
			// The mixer seek runs only for a non-zero offset, but startPos is still needed as the
			// sync position below.
			if (startOffset_sec != 0)
			{
				BassMix.BASS_Mixer_ChannelSetPosition(
				   activeStream, startPos);           // seek to startOffset_sec of the stream channel
			}
			float vol = volume*DefaultVolume;
			// Set volume and panning
			Bass.BASS_ChannelSetAttribute(activeStream, BASSAttribute.BASS_ATTRIB_VOL, vol);
			Bass.BASS_ChannelSetAttribute(activeStream, BASSAttribute.BASS_ATTRIB_PAN, pan);

			// Only one position sync is tracked per source. The earlier handle is removed from the
			// earlier stream before a new one is set.
			if (activeSyncHandle != 0) //Remove Last Sync
				BassMix.BASS_Mixer_ChannelRemoveSync(lastStream, activeSyncHandle);
			activeSyncHandle = 0;
			//Set sync
			if (needSync)
			{
				// The delegate is kept in a field so it is not garbage collected while BASS can
				// still call it.
				if (SyncProc == null)
					SyncProc = new SYNCPROC(SyncFunction);

				activeSyncHandle = BassMix.BASS_Mixer_ChannelSetSync(activeStream, BASSSync.BASS_SYNC_POS, startPos, SyncProc, IntPtr.Zero);
				// This pre-buffers 100 ms so the position sync can fire soon after play starts.
				Bass.BASS_ChannelUpdate(activeStream, 100);
			}

			BassMix.BASS_Mixer_ChannelPlay(activeStream);
			//adding an instance to the list
			Instances.Add(new InstanceDescription(vol, this, activeStream));
		}
	}

	/// <summary>
	/// Opens a new decode stream on the pinned file data, with float samples as the mixer and
	/// GetFirstChannelData take them. The engine pans every channel itself, so 2D and positional
	/// sounds open alike.
	/// </summary>
	int CreateInternalOggStream(bool useCamPosition)
	{
		return Bass.BASS_StreamCreateFile(scPointer, 0, scLength,
			BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_SAMPLE_FLOAT);
	}

	/// <summary>
	/// The result reflects only the most recently started stream.
	/// </summary>
	public override float GetRealPlaybackPosition()
	{
		return (float)Bass.BASS_ChannelBytes2Seconds(
			activeStream, BassMix.BASS_Mixer_ChannelGetPosition(activeStream));
	}

	public override void StopPlaying()
	{
		// Freeing a handle that BASS_STREAM_AUTOFREE has already released just fails, so the list
		// can be cleared unconditionally.
		foreach (var i in Instances)
			Bass.BASS_StreamFree(i.Handle);

		Instances.Clear();
	}


	public override void Dispose()
	{
		scHandle.Free();
		base.Dispose();
	}


	public override unsafe WaveData GetFirstChannelData()
	{
		int stream = CreateInternalOggStream(false);
		var SCinfo = Bass.BASS_ChannelGetInfo(stream);
		{
			int bytesAvailable = (int)Bass.BASS_ChannelGetLength(stream);
			// Each float sample is 4 bytes. For example, 8000 stereo bytes give 2000 floats and
			// 1000 values for the first channel.
			float[] data = new float[bytesAvailable / 4];
			fixed (float* ptr = data)
			{
				Bass.BASS_ChannelGetData(stream, new IntPtr(ptr), bytesAvailable);
			}
			var finalData = new float[data.Length/SCinfo.chans];

			for (long i = 0; i <  data.Length ; i++)
			{
				// Interleaved frames start at multiples of chans, so this keeps only the first
				// channel.
				if (i % SCinfo.chans == 0)
				    finalData[i/SCinfo.chans] = data[i];
			}

			Bass.BASS_StreamFree(stream);
			return new WaveData(finalData, SCinfo.freq);
		}
	}

	// Function that removes every instance that has stopped playing
	public override void FreeDeadInstances()
	{
		//iterate through all the instances
		for (int i = Instances.Count - 1; i >= 0; i--)
		{
			//remove the instance when it has stopped
			if (Bass.BASS_ChannelIsActive(Instances[i].Handle) == BASSActive.BASS_ACTIVE_STOPPED)
				Instances.RemoveAt(i);
		}
	}
}
