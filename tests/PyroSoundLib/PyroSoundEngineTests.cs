/*
 * Runs a PyroSoundEngine over the example sound folder, which is found relative to this source
 * file. Each engine is built with ThreadedLoading turned off, and the tests read its slots right
 * after StartSoundLoading returns. The private slot list is reached by reflection to see which
 * sources hold live instances. Most tests queue sounds and then call Frame with rising timestamps,
 * reading the instances between calls. Capture tests write to a temporary WAV file and delete it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using FWsimShared;
using PyroSoundLib;
using SlimDX;
using Xunit;

/// <summary>
/// The engine over the placeholder sounds (2 s of silent 44.1 kHz stereo Ogg Vorbis each).
/// </summary>
public class PyroSoundEngineTests
{
	/// <summary>
	/// Four levels up from this file's own path; the trailing slash is needed because slot file
	/// names are matched as SoundDir + file.
	/// </summary>
	static readonly string SoundDir = Path.GetFullPath(Path.Combine(Here(), "../../../PyroSoundLib/example/sounds")) + "/";
	static readonly Vector3 Front = new Vector3(0, 0, 1), Up = new Vector3(0, 1, 0);

	/// <summary>
	/// CallerFilePath gives the path of the calling source file, which anchors SoundDir.
	/// </summary>
	static string Here([CallerFilePath] string path = "")
	{
		return path;
	}

	static PyroSoundEngine NewEngine(IFileLoader loader = null, string dir = null, bool load = true)
	{
		PyroSoundEngine.ThreadedLoading = false;
		var engine = new PyroSoundEngine(loader ?? new FileLoader(), dir ?? SoundDir, 1f, false, true, IntPtr.Zero);
		if (load)
		{
			// Sounds always load from SoundDir, so the dir passed to the constructor is the only
			// path that a test can vary.
			engine.StartSoundLoading(SoundDir);
		}
		return engine;
	}

	static List<SoundSlot> Slots(PyroSoundEngine engine)
	{
		// Reads the engine's private field allRegisteredSounds by name.
		return TestReflection.Field<List<SoundSlot>>(engine, "allRegisteredSounds");
	}

	static SoundSource Source(PyroSoundEngine engine, string file, bool capture = false)
	{
		// Single throws if no slot, or more than one, has this file name.
		SoundSlot slot = Slots(engine).Single(s => s.GetFileName() == SoundDir + file);
		// Capture tests read the capture source, because the instances they check are kept there.
		return capture ? slot.GetCaptureSource() : slot.GetLoadedSource();
	}

	static string[] Playing(PyroSoundEngine engine)
	{
		// A file counts as playing while its loaded source has at least one instance; only bare
		// file names are returned.
		return Slots(engine).Select(s => s.GetLoadedSource()).Where(s => s.NrInstances > 0)
			.Select(s => Path.GetFileName(s.FileName)).ToArray();
	}

	/// <summary>
	/// Claims that every file exists and serves 64 zero bytes, which the engine cannot decode.
	/// </summary>
	class JunkLoader : IFileLoader
	{
		public bool FileExists(string fileName) { return true; }
		public byte[] GetFile(string fileName) { return new byte[64]; }
	}

	/// <summary>Serves one second of 44.1 kHz 16-bit stereo silence as a WAV file.</summary>
	class WavLoader : IFileLoader
	{
		public bool FileExists(string fileName) { return true; }
		public byte[] GetFile(string fileName)
		{
			var wav = new MemoryStream();
			var w = new BinaryWriter(wav, System.Text.Encoding.ASCII);
			// The RIFF size is 36 header bytes plus the data; 176400 = 44100 samples × 2 channels
			// × 2 bytes, so it is both the byte rate and the length of one second of data, with a
			// block align of 4.
			w.Write("RIFF".ToCharArray()); w.Write(36 + 176400); w.Write("WAVEfmt ".ToCharArray());
			w.Write(16); w.Write((short)1); w.Write((short)2); w.Write(44100); w.Write(176400); w.Write((short)4); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(176400); w.Write(new byte[176400]);
			return wav.ToArray();
		}
	}

	[Fact]
	public void LoadingGivesEverySlotAStreamOfItsFile()
	{
		using (var engine = NewEngine())
		{
			List<SoundSlot> slots = Slots(engine);
			// The example folder yields 25 slots, each with a 2 s source named after its slot's
			// file, and nothing plays yet.
			Assert.Equal(25, slots.Count);
			Assert.All(slots, s => Assert.Equal(2f, s.GetLoadedSource().Duration, 3));
			Assert.All(slots, s => Assert.Equal(s.GetFileName(), s.GetLoadedSource().FileName));
			Assert.Equal(0, engine.NrPlayingSounds);
		}
	}

	[Fact]
	public void LoadingFailsOnMissingOrUnreadableFiles()
	{
		// The default FileLoader looks under a folder that does not exist, so loading throws
		// FileNotFoundException.
		using (var engine = NewEngine(null, "/nonexistent/", false))
		{
			Assert.Throws<FileNotFoundException>(() => engine.StartSoundLoading(SoundDir));
		}
		using (var engine = NewEngine(new JunkLoader(), null, false))
		{
			// The 64 zero bytes are rejected with a SoundException whose message contains
			// FILEFORM.
			Assert.Contains("FILEFORM", Assert.Throws<SoundException>(() => engine.StartSoundLoading(SoundDir)).Message);
		}
	}

	[Fact]
	public void SampleLoadingMeasuresTheFilesDuration()
	{
		using (var engine = NewEngine(null, null, false))
		{
			// The WAV has 176400 bytes at 176400 bytes per second, so its measured duration is 1
			// s.
			Assert.Equal(1f, engine.LoadSource(new WavLoader(), "second.wav", 1f, false, null).Duration, 3);
		}
	}

	[Fact]
	public void WaveformDataHasTheFilesLength()
	{
		using (var engine = NewEngine())
		{
			WaveData wave = Source(engine, "whistle.ogg").GetFirstChannelData();
			// 2 s × 44100 samples = 88200 values in the first channel.
			Assert.Equal(88200, wave.Data.Length);
			Assert.Equal(2f, wave.LengthInSeconds, 3);
		}
	}

	[Theory]
	[InlineData(PyroSoundUsage.Explosion, 60, "explosion2_small.ogg")]
	[InlineData(PyroSoundUsage.Mine, 55, null)]
	public void PlaySoundPicksTheSlotByUsageAndEnergy(PyroSoundUsage usage, float energy, string expected)
	{
		using (var engine = NewEngine())
		{
			// Played 100 units ahead; energy 60 with Explosion plays explosion2_small.ogg, while
			// energy 55 with Mine plays nothing.
			engine.PlaySound(new Vector3(0, 0, 100), usage, energy, 1);
			Assert.Equal(expected == null ? new string[0] : new[] { expected }, Playing(engine));
		}
	}

	[Fact]
	public void PlayRocketFlightPicksTheClosestLength()
	{
		using (var engine = NewEngine())
		{
			// A length of 0.47 plays rocketflighthash4-h.ogg out of the rocket flight slots.
			engine.PlayRocketFlight(0.47f, 10, new Vector3(0, 0, 100));
			Assert.Equal(new[] { "rocketflighthash4-h.ogg" }, Playing(engine));
		}
	}

	[Fact]
	public void WhistleAndCracklingStartOnLaterFrames()
	{
		using (var engine = NewEngine())
		{
			// Crackling starts one instance at once and adds more on later frames: 2 by 0.4 s and
			// 4 by 1 s. The whistle is not playing at 0.4 s but is playing at 1 s.
			engine.PlayWhistle(2, new Vector3(0, 0, 100), 0.5f, 1);
			engine.PlayCrackling(1, new Vector3(0, 0, 100));
			Assert.Equal(1, Source(engine, "crackling.ogg").NrInstances);
			engine.Frame(0.4f, Vector3.Zero, Front, Up, null);
			Assert.Equal(new[] { "crackling.ogg" }, Playing(engine));
			Assert.Equal(2, Source(engine, "crackling.ogg").NrInstances);
			engine.Frame(1f, Vector3.Zero, Front, Up, null);
			Assert.Equal(new[] { "crackling.ogg", "whistle.ogg" }, Playing(engine));
			Assert.Equal(4, Source(engine, "crackling.ogg").NrInstances);
		}
	}

	[Fact]
	public void FrameMovesTheListenerThatDistanceIsMeasuredFrom()
	{
		using (var engine = NewEngine())
		{
			var position = new Vector3(0, 0, 100);
			// The first Frame puts the listener at the origin, so the first explosion is 100 units
			// away and the second, after the move to z = -300, is 400 away.
			engine.Frame(0f, Vector3.Zero, Front, Up, null);
			engine.PlaySound(position, PyroSoundUsage.Explosion, 60, 1);
			engine.Frame(0.02f, new Vector3(0, 0, -300), Front, Up, null);
			engine.PlaySound(position, PyroSoundUsage.Explosion, 60, 1);
			List<InstanceDescription> played = Source(engine, "explosion2_small.ogg").Instances;
			// within 200 units nothing is taken off; at 400, 200 / (200 + 0.65 * 200)
			Assert.Equal(0.66f * 0.27f, played[0].RealVolume, 4);
			Assert.Equal(200f / 330f, played[1].RealVolume / played[0].RealVolume, 4);
		}
	}

	[Fact]
	public void InstancesAgeAndCrowdsFadeOutOldSounds()
	{
		string wav = Path.GetTempFileName();
		using (var engine = NewEngine())
		{
			// Capture is started before the sounds so that their instances are kept on the capture
			// source.
			engine.StartSoundCapture(wav);
			engine.Frame(0f, Vector3.Zero, Front, Up, null);
			for (int i = 0; i < 35; i++)
			{
				engine.PlaySound(new Vector3(0, 0, 100), PyroSoundUsage.Explosion, 60, 1);
			}
			SoundSource source = Source(engine, "explosion2_small.ogg", true);
			// 35 > 30 playing, but none has reached the slot's 0.5 s yet
			engine.Frame(0.4f, Vector3.Zero, Front, Up, null);
			Assert.Equal(0.4f, source.Instances[0].ElapsedTime, 4);
			// one is faded out over 0.3 s, then stopped and let go
			engine.Frame(0.6f, Vector3.Zero, Front, Up, null);
			// The fade chosen at 0.6 s ends at 0.6 + 0.3 = 0.9 s.
			Assert.Equal(0.9f, source.Instances[0].ScheduledCutoffAt, 4);
			// Frames at 0.65 to 0.85 s, all before the cut-off, so every one of the 35 is still
			// counted.
			for (float t = 0.65f; t < 0.86f; t += 0.05f)
			{
				engine.Frame(t, Vector3.Zero, Front, Up, null);
				Assert.Equal(35, engine.NrPlayingSounds);
			}
			engine.Frame(0.95f, Vector3.Zero, Front, Up, null);
			engine.Frame(1f, Vector3.Zero, Front, Up, null);
			Assert.Equal(34, engine.NrPlayingSounds);
			// the others end with their 2 s of sound
			engine.Frame(2.05f, Vector3.Zero, Front, Up, null);
			Assert.Equal(0, engine.NrPlayingSounds);
			engine.StopSoundCapture();
		}
		File.Delete(wav);
	}

	[Fact]
	public void CrowdsFadeTheQuietestFirstAndEachOnlyOnce()
	{
		string wav = Path.GetTempFileName();
		using (var engine = NewEngine())
		{
			engine.StartSoundCapture(wav);
			engine.Frame(0f, Vector3.Zero, Front, Up, null);
			for (int i = 0; i < 35; i++)
			{
				engine.PlaySound(new Vector3(0, 0, 100), PyroSoundUsage.Explosion, 60, i == 34 ? 0.5f : 1);
			}
			List<InstanceDescription> played = Source(engine, "explosion2_small.ogg", true).Instances;
			// Instances with no fade scheduled have a negative ScheduledCutoffAt, so the faded
			// ones are those at 0 or above.
			Func<int[]> faded = () => Enumerable.Range(0, played.Count).Where(i => played[i].ScheduledCutoffAt >= 0).ToArray();
			engine.Frame(0.4f, Vector3.Zero, Front, Up, null);
			// one of the 5 too many in 0.2 s: the quiet one played last, then a loud one
			engine.Frame(0.6f, Vector3.Zero, Front, Up, null);
			// The half-volume instance, index 34, is the first to fade; at 0.8 s instance 0
			// follows, and 34 keeps its 0.9 s cut-off instead of being scheduled again.
			Assert.Equal(new[] { 34 }, faded());
			engine.Frame(0.8f, Vector3.Zero, Front, Up, null);
			Assert.Equal(new[] { 0, 34 }, faded());
			Assert.Equal(0.9f, played[34].ScheduledCutoffAt, 4);
			engine.StopSoundCapture();
		}
		File.Delete(wav);
	}

	[Fact]
	public void CaptureWritesTheFramesToAWaveFile()
	{
		string wav = Path.GetTempFileName();
		int started = 0;
		using (var engine = NewEngine())
		{
			SoundSource music = engine.LoadMusic(SoundDir + "whistle.ogg");
			// Counts playback starts; after the loop exactly one start must have been seen.
			music.PlaybackStartDelegate = () => started++;
			Assert.True(engine.StartSoundCapture(wav));
			music.Play2D(0, 1);
			engine.PlaySound(new Vector3(0, 0, 100), PyroSoundUsage.Mortar, 1000, 1);
			// Mortar at energy 1000 plays greatburst.ogg.
			Assert.Equal(1, Source(engine, "greatburst.ogg", true).NrInstances);
			// Five frames at 0, 0.25, 0.5, 0.75 and 1 s.
			for (int i = 0; i <= 4; i++)
			{
				engine.Frame(i * 0.25f, Vector3.Zero, Front, Up, null);
			}
			Assert.True(engine.StopSoundCapture());
			// A second stop finds no capture running and returns false.
			Assert.False(engine.StopSoundCapture());
		}
		Assert.Equal(1, started);
		byte[] file = File.ReadAllBytes(wav);
		File.Delete(wav);
		// A 44-byte header: RIFF at offset 0, WAVE at 8 and the data chunk tag at 36.
		Assert.Equal("RIFFWAVEdata", System.Text.Encoding.ASCII.GetString(file, 0, 4) + System.Text.Encoding.ASCII.GetString(file, 8, 4) + System.Text.Encoding.ASCII.GetString(file, 36, 4));
		// Channels at 22, sample rate at 24, bits per sample at 34 and data size at 40; 176400
		// bytes is one second of 16-bit stereo at 44.1 kHz, the span the frames covered.
		Assert.Equal(new[] { 2, 44100, 16, 176400 }, new[] { BitConverter.ToInt16(file, 22), BitConverter.ToInt32(file, 24), BitConverter.ToInt16(file, 34), BitConverter.ToInt32(file, 40) });
		Assert.Equal(44 + 176400, file.Length);
	}
}
