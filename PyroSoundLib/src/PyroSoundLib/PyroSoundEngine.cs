/*
 * Drives firework audio through BASS. The constructor starts the output device, creates a playback
 * mixer and a decode-only capture mixer, and, when sound is enabled, registers a fixed catalog of
 * files as slots, each tagged with a usage, an energy range and a volume. StartSoundLoading then
 * fills each slot's source, and the Play methods pick a slot and pass it to PlayEntry, which
 * either plays it at once or queues it. Frame must be called every tick: it advances the clock,
 * moves the listener, starts queued sounds that are due, pulls capture data, and fades older
 * instances once more than 30 are playing. The static region reads and writes values under the
 * current user's registry hive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using FWsimShared;

using SlimDX;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;
using SlimEngine;

namespace PyroSoundLib
{
    /// <summary>
    /// Disposable because Dispose stops background loading, disposes every loaded source and then
    /// frees the BASS device.
    /// </summary>
    public class PyroSoundEngine : IDisposable
    {
        /// <summary>
        /// Set only when StartSoundLoading uses a background thread; Dispose waits up to one second
        /// for it.
        /// </summary>
        Thread m_loadThread;
        /// <summary>
        /// Set by Dispose and checked by LoadSoundsInBackground before each slot, so loading stops
        /// at the next slot.
        /// </summary>
        bool isShuttingDown;
        /// <summary>
        /// While true, Mixer returns the capture mixer, PlayEntry uses each slot's capture source,
        /// and Frame reads capture data each tick.
        /// </summary>
        bool m_capturingSound;
        /// <summary>
        /// Created with the device's 44.1 kHz stereo float format and started in the constructor,
        /// so it is heard directly.
        /// </summary>
        int m_playbackMixer;
        /// <summary>
        /// Decode-only mixer that is never played; its data moves only when Frame reads from it,
        /// which also feeds the encoder.
        /// </summary>
        int m_soundCaptureMixer;
        /// <summary>
        /// When true, PlayEntry returns at once; Play2D on a source does not check it.
        /// </summary>
        public bool SuppressSound;
        /// <summary>
        /// Read by Register when each descriptor is built, so it must be set before the engine is
        /// constructed.
        /// </summary>
        public static bool StreamedLoading = true;
        /// <summary>
        /// Copied into loadSoundDataInBackgroundThread when the engine is created; later changes
        /// affect only new engines.
        /// </summary>
        public static bool ThreadedLoading = true;
        
        /// <summary>
        /// Last listener pose passed to BASS; camPosition also drives the speed-of-sound delay and
        /// the distance attenuation in DoPlaySound.
        /// </summary>
        Vector3 camPosition;
        Vector3 camFront;
        Vector3 camTop;
        internal bool useSpeedOfSound;
        string soundDirectory;
        /// <summary>
        /// Clock values from the two latest Frame calls; their difference is the tick length, and
        /// currTime is the base for queued sounds.
        /// </summary>
        float currTime;
        float oldTime;
        internal string frameLabel;

        private IFileLoader m_loader;

        public IFileLoader FileLoader
        {
            get { return m_loader; }
            private set { m_loader = value; }
        }

        /// <summary>
        /// Recounted by every Frame as the sum of NrInstances over all loaded sources, after dead
        /// instances are freed.
        /// </summary>
        int numReallyPlayingSounds;
        bool soundEnabled;
        /// <summary>
        /// Decides whether StartSoundLoading spawns a thread or loads on the caller's thread.
        /// </summary>
        bool loadSoundDataInBackgroundThread = ThreadedLoading;

        // use a volume monitor factor to adapt to the global sound volume settings
        float globalVolumeFactor = 0.66f;

        /// <summary>
        /// Filled only by Register during init; searched by FindSound and PlayRocketFlight and
        /// walked by both loaders.
        /// </summary>
        List<SoundSlot> allRegisteredSounds = new List<SoundSlot>();
        /// <summary>
        /// Every source that CreateSource built, including capture and music sources; it has its
        /// own lock because the loader thread adds entries while Frame and Dispose iterate.
        /// </summary>
        List<SoundSource> loadedSoundSources = new List<SoundSource>();

        /// <summary>
        /// Seed is millisecond plus second plus day of the current time; FindSound uses it to
        /// choose among matching slots.
        /// </summary>
        internal Random randomnessProvider = new Random(
            System.DateTime.Now.Millisecond +
            System.DateTime.Now.Second +
            System.DateTime.Now.Day);

        /// <summary>
        /// Units per second for the distance delay: a sound 500 units from the camera starts 500 /
        /// 1000 = 0.5 s later.
        /// </summary>
        float speedOfSound = 1000f;
        /// <summary>
        /// Entries added by PlayEntry and removed by Frame once their ScheduledTime has passed.
        /// </summary>
        List<DelayedSound> _todoList = new List<DelayedSound>();
        /// <summary>
        /// Reused capture buffer; Frame enlarges it when one tick needs more bytes, and it never
        /// shrinks.
        /// </summary>
        byte[] m_availableData = new byte[65536];
        
        /// <summary>
        /// Throws SoundException if the device cannot start or the mixer cannot be created or
        /// played. At this point Mixer resolves to the playback mixer because capture has not
        /// started. Only the playback mixer is played, because the capture mixer is read directly.
        /// With enableSound false, init never runs, so no slot exists and every lookup finds
        /// nothing.
        /// </summary>
        public PyroSoundEngine(IFileLoader fileLoader, string soundDirectory, float rollOffFactor, Boolean useSpeedOfSound, Boolean enableSound, IntPtr mainWindow)
        {
            FileLoader = fileLoader;
            SetSoundEnabled(enableSound);
            this.soundDirectory = soundDirectory;

            this.useSpeedOfSound = useSpeedOfSound;

            BassNet.Registration("registration@example.com", "BASS_REGISTRATION_KEY");

            // default device, 44Khz, stereo, no effects
            if(!Bass.BASS_Init(1, 44100, BASSInit.BASS_DEVICE_DEFAULT, mainWindow))
            {
                throw new SoundException("Error initializing audio device: " + GetErrorString());
            }
            // Calls into the FX add-on so its library is loaded before SetMixerDefaults applies a
            // BASS_FX compressor.
            BassFx.BASS_FX_GetVersion();
            // The playback buffer is refreshed every 50 ms and holds 256 ms of audio.
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATEPERIOD, 50);

            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, 256);

            // One update thread on a single core, otherwise one fewer than the cores: 8 cores give
            // 7 threads.
            int updateThreads = -1;
            if (Environment.ProcessorCount == 1)
            {
                updateThreads = 1;
            }
            else
            {
                updateThreads = Environment.ProcessorCount - 1;
            }

            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATETHREADS, updateThreads);

            // Makes DSP and effect callbacks receive 32-bit float samples.
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_FLOATDSP, true);

            m_playbackMixer = BassMix.BASS_Mixer_StreamCreate(44100, 2, BASSFlag.BASS_SAMPLE_FLOAT);

            // NONSTOP keeps the capture mixer producing silence while no source is attached, so
            // the recorded file keeps running time.
            m_soundCaptureMixer = BassMix.BASS_Mixer_StreamCreate(44100, 2, 
                BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MIXER_NONSTOP | BASSFlag.BASS_SAMPLE_FLOAT);

            if (Mixer == 0)
            {
                throw new SoundException("BASS_Mixer_StreamCreate: " + GetErrorString());
            }

            if (!Bass.BASS_ChannelPlay(Mixer, false))
            {
                throw new SoundException("BASS_ChannelPlay(): " + GetErrorString());
            }

            // Both mixers get the same compressor so captured audio matches what is heard.
            SetMixerDefaults(m_playbackMixer);
            SetMixerDefaults(m_soundCaptureMixer);

            if (enableSound)
            {
                init();
            }
        }

        /// <summary>
        /// Matches the rate used for the device and both mixers.
        /// </summary>
        public int SampleRate
        {
            get { return 44100; }
        }

        /// <summary>
        /// Depends on whether StartSoundCapture or StopSoundCapture was called last.
        /// </summary>
        public int Mixer
        {
            get
            {
                if (m_capturingSound)
                {
                    return m_soundCaptureMixer;
                }
                return m_playbackMixer;
            }
        }

        public int NrPlayingSounds
        {
            get { return numReallyPlayingSounds; }
        }

        internal bool IsSoundEnabled()
        {
            return soundEnabled;
        }

        internal void SetSoundEnabled(bool enabled)
        {
            soundEnabled = enabled;
        }

        /// <summary>
        /// Passes the listener position, with no velocity, and its orientation to BASS only when
        /// one of the three vectors changed, then applies the 3D settings.
        /// </summary>
        public void UpdateCamera(Vector3 position, Vector3 front, Vector3 top)
        {
            if (position != camPosition || front != camFront || top != camTop)
            {
                camPosition = position;
                camFront = front;
                camTop = top;
                Bass.BASS_Set3DPosition(ToBassVector(position), null, ToBassVector(front), ToBassVector(top));
                Bass.BASS_Apply3D();
            }
        }

        static BASS_3DVECTOR ToBassVector(Vector3 v)
        {
            return new BASS_3DVECTOR(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Adds the BASS_FX compressor at priority 0 and sets none of its parameters.
        /// </summary>
        void SetMixerDefaults(int mixerStream)
        {
            Bass.BASS_ChannelSetFX(mixerStream, BASSFXType.BASS_FX_BFX_COMPRESSOR2,
                0 /*prio*/ );
        }

        /// <summary>
        /// Gives each slot a second, streamed source for capture playback. Slots that already have
        /// one are skipped, so repeated capture starts load nothing new. Runs on the caller's
        /// thread and throws as CreateSource does.
        /// </summary>
        void lazyLoadSoundData()
        {
            foreach (SoundSlot m in allRegisteredSounds)
            {
                if (m.GetCaptureSource() == null)
                {
                    m.SetCaptureSource(
                        LoadSource(
                            FileLoader,
                            m.GetFileName(),
                            m.GetVolume(),
                            true,
                            m));
                }
            }
        }

        /// <summary>
        /// The energy ranges choose which file plays for Explosion, Mortar and Mine. For example,
        /// an Explosion of energy 30 matches explode2, explosion28 and drumblast, while a Mine of
        /// energy 55 falls between 50 and 60 and matches none. For rocket sounds the easeIn column
        /// holds the duration that PlayRocketFlight matches, and the energy range is 0 to 0.
        /// </summary>
        private void init()
        {
            float intensity = 0.5f;

            float earliestCutoff = 0.5f;

            Register(@"explode2.ogg", PyroSoundUsage.Explosion, intensity, 40, 0, intensity * 1f, earliestCutoff);
            Register(@"explosion28.ogg", PyroSoundUsage.Explosion, intensity, 40, 0, intensity * 1f, earliestCutoff);
            Register(@"drumblast.ogg", PyroSoundUsage.Explosion, 10f, 50, 0, 0 * 1f + intensity * 1f, earliestCutoff);


            // Small explosions use volume 0.27; the firecracker uses 0.27 × 1.8 = 0.486.
            float stepInt = 0.27f;

            Register(@"explosion2_small.ogg", PyroSoundUsage.Explosion, 50, 70, 0, stepInt * 1f, earliestCutoff);
            Register(@"explosion3_small.ogg", PyroSoundUsage.Explosion, 70, 100, 0, stepInt * 1f, earliestCutoff);
            Register(@"explosion4_small.ogg", PyroSoundUsage.Explosion, 100, 120, 0, stepInt * 1f, earliestCutoff);
            Register(@"firecracker_small.ogg", PyroSoundUsage.Explosion, 120, float.MaxValue, 0, stepInt * 1.8f, earliestCutoff);

            // At energy exactly 900 both mortar slots match, because FindSound's bounds are
            // inclusive.
            Register(@"mortarburst.ogg", PyroSoundUsage.Mortar, intensity, 900, 0, .09f * 1f, earliestCutoff);
            Register(@"greatburst.ogg", PyroSoundUsage.Mortar, 900, float.MaxValue, 0, .08f * 1f, earliestCutoff);

            Register(@"Minepop_1024.ogg", PyroSoundUsage.Mine, 0, 50, 0, 0.12f * 1, earliestCutoff);
            Register(@"geco_1024.ogg", PyroSoundUsage.Mine, 60, 115, 0, .12f * 1f, earliestCutoff);
            Register(@"130mine_1024.ogg", PyroSoundUsage.Mine, 115, float.MaxValue, 0, .15f * 1f, earliestCutoff);

            // Uses the overload without a cutoff, so the threshold is float.MaxValue.
            Register(@"crackling.ogg", PyroSoundUsage.Crackling, 0, float.MaxValue, 0, .2f * 1f);

            float int2 = .13f;

            // Every rocket sound gets volume 0.13; only the easeIn duration differs between them.
            Register(@"rocketflight-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .25f, +int2 * 1f);
            Register(@"rocketflighthash-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .3f, int2 * 1f);
            Register(@"rocketflight3-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .45f, int2 * 1f);
            Register(@"rocketflighthash2-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .45f, int2 * 1f);
            Register(@"rocketflighthash4-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .455f, int2 * 1f);
            Register(@"rocketflightshort-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .5f, int2 * 1f);
            Register(@"rocketflighthash3-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .55f, int2 * 1f);
            Register(@"ratemmal-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, .6f, int2 * 1f);
            Register(@"snds1-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, 1.2f, int2 * 1f);
            Register(@"lance1-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, 1.4f, int2 * 1f);
            Register(@"lance2-h.ogg", PyroSoundUsage.RocketFlight, 0, 0, 2.5f, int2 * 1f);
            Register(@"whistle.ogg", PyroSoundUsage.Whistle, 0, 0, 2f, .7f);
        }

        /// <summary>
        /// In the background case it returns at once, and slots get their sources one by one. Until
        /// a slot is loaded, its source is null and DoPlaySound drops the play. In the synchronous
        /// case any CreateSource exception reaches the caller.
        /// </summary>
        public void StartSoundLoading(string userDir)
        {
            if (loadSoundDataInBackgroundThread)
            {
                m_loadThread = new Thread(LoadSoundsInBackground);
                m_loadThread.Start();
            }
            else
            {
                LoadSoundsInBackground();
            }
        }

        /// <summary>
        /// Sets capture mode before loading the capture sources. It then starts a PCM encoder that
        /// writes 16-bit samples of the capture mixer to the WAV file. The file only grows as Frame
        /// reads from that mixer. Returns false when BASS refuses to start the encoder.
        /// </summary>
        public Boolean StartSoundCapture(string wavFilename)
        {
            m_capturingSound = true;

            // activate capturing mixer
            lazyLoadSoundData();
            return !(
                BassEnc.BASS_Encode_Start(
                    m_soundCaptureMixer, wavFilename, BASSEncode.BASS_ENCODE_PCM | BASSEncode.BASS_ENCODE_FP_16BIT, null, IntPtr.Zero) == 0
            );
        }


        /// <summary>
        /// Returns BASS's result for stopping the encoder; new plays go back to the loaded sources
        /// and the playback mixer.
        /// </summary>
        public Boolean StopSoundCapture()
        {
            m_capturingSound = false;
            return BassEnc.BASS_Encode_Stop(m_soundCaptureMixer);
        }


        /// <summary>
        /// Gives the name of the last BASS error code on this thread.
        /// </summary>
        public string GetErrorString()
        {
            return Bass.BASS_ErrorGetCode().ToString();
        }

        /// <summary>
        /// Overload without an earliest cutoff. It passes float.MaxValue as the limit threshold.
        /// </summary>
        void Register(string fileName, PyroSoundUsage usage, float minEnergy,
            float maxEnergy, float easeIn, float volume)
        {
            Register(fileName, usage, minEnergy, maxEnergy, easeIn, volume, float.MaxValue);
        }

        /// <summary>
        /// soundDirectory is joined to the name as plain text, so it must end with a path
        /// separator. The slot and its descriptor point at each other, and no source is loaded
        /// here.
        /// </summary>
        void Register(string fileName, PyroSoundUsage usage, float minEnergy,
            float maxEnergy, float easeIn, float volume, float earliestCutoff)
        {
            SoundDescriptor sd = new SoundDescriptor();
            sd.Name = this.soundDirectory + fileName;
            sd.Streamed = PyroSoundEngine.StreamedLoading;
            sd.Volume = volume;

            LimitSettings limits = new LimitSettings();
            limits.Threshold = earliestCutoff;

            SoundSlot slot = new SoundSlot(null, sd, usage, minEnergy, maxEnergy, easeIn, limits);
            slot.GetDescriptor().Slot = slot;
            allRegisteredSounds.Add(slot);
        }

        /// <summary>
        /// volModifier becomes the volume factor; if no slot matches, nothing plays.
        /// </summary>
        public void PlaySound(Vector3 position, PyroSoundUsage pyroSoundUsage, float energy, float volModifier)
        {
            SoundSlot d = FindSound(pyroSoundUsage, energy);

            if (d != null)
            {
                PlayEntry(d, position, volModifier, 0);
            }
        }

        /// <summary>
        /// Both energy bounds are inclusive. Each match is equally likely: an Explosion at energy
        /// 30 picks each of its three matches one time in three. Returns null when nothing matches.
        /// </summary>
        SoundSlot FindSound(PyroSoundUsage usage, float energy)
        {
            List<SoundSlot> matches = new List<SoundSlot>();

            foreach (SoundSlot sd in allRegisteredSounds)
            {
                if (energy >= sd.GetMinEnergy() && energy <= sd.GetMaxEnergy()
                    &&
                    sd.IsOfUsageType(usage)
                )
                {
                    matches.Add(sd);
                }
            }

            // We found nothing - return null!
            if (matches.Count == 0)
                return null;
            
            int i = randomnessProvider.Next(matches.Count);

            return matches[i];
        }

        /// <summary>
        /// Locks each slot while setting its source. It returns early when Dispose sets
        /// isShuttingDown, which leaves the later slots without a source.
        /// </summary>
        internal void LoadSoundsInBackground()
        {
            foreach (SoundSlot sourceDesc in allRegisteredSounds)
            {
                if (isShuttingDown)
                {
                    return;
                }

                lock (sourceDesc)
                {
                    sourceDesc.SetLoadedSource(
                        CreateSource(
                            FileLoader,
                            sourceDesc.GetDescriptor()));
                }
            }
        }

        /// <summary>
        /// Builds a one-off descriptor so callers outside the catalog can load by path; the slot
        /// may be null.
        /// </summary>
        internal SoundSource LoadSource(IFileLoader loader, string fileName, float defaultVol, bool streamed, SoundSlot slot)
        {
            SoundDescriptor sd = new SoundDescriptor();
            sd.Name = fileName;
            sd.Volume = defaultVol;
            sd.Streamed = streamed;
            sd.Slot = slot;
            return CreateSource(loader, sd);
        }

        /// <summary>
        /// Throws FileNotFoundException if the loader does not know the name, and SoundException if
        /// BASS rejects the data. The byte array is pinned because BASS reads from that address.
        /// On the stream path the handle moves into the StreamSource, and it is freed only when the
        /// stream cannot be created. On the sample path it is freed once the sample is loaded.
        /// </summary>
        internal SoundSource CreateSource(IFileLoader fileLoader, SoundDescriptor sd)
        {
            if (!fileLoader.FileExists(sd.Name))
            {
                throw new FileNotFoundException("file '" + sd.Name);
            }

            byte[] data = fileLoader.GetFile(sd.Name);

            int len = data.Length;

            GCHandle hGC = GCHandle.Alloc(data, GCHandleType.Pinned);
            SoundSource source = null;
            if (sd.Streamed)
            {
                // PRESCAN scans the whole file so the length is exact; this decode stream only
                // measures the duration and is freed right after.
                int handle = Bass.BASS_StreamCreateFile(hGC.AddrOfPinnedObject(), 0, len,
                    BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_STREAM_PRESCAN);


                if (handle != 0)
                {
                    // Bytes divided by bytes per second: 441000 bytes of 16-bit stereo at 44.1 kHz
                    // gives 441000 / 176400 = 2.5 s.
                    float duration = (float)Bass.BASS_ChannelBytes2Seconds(
                            handle, Bass.BASS_ChannelGetLength(handle));
                    source = new StreamSource(sd.Name,
                        this,
                        sd.Volume,
                        duration,
                        hGC,
                        len,
                        sd.Slot);
                    Bass.BASS_StreamFree(handle);
                }
                else
                {
                    hGC.Free();
                }
            }
            else
            {
                // Allows at most 25 simultaneous playbacks; OVER_POS makes a 26th replace the
                // playback that is furthest along.
                int handle = Bass.BASS_SampleLoad(hGC.AddrOfPinnedObject(), 0, len, 
                    25,
                    BASSFlag.BASS_SAMPLE_OVER_POS);
                // BASS keeps its own copy of a sample's data.
                hGC.Free();
                if (handle != 0)
                {
                    // Sample sources keep only the file name, while stream sources keep the full
                    // path.
                    source = new SampleSource(Path.GetFileName(sd.Name),
                        this,
                        sd.Volume,
                        handle,
                        sd.Slot);
                }
            }

            if (source == null)
            {
                throw new SoundException(GetErrorString() + ": error loading " + sd.Name);
            }

            // Taken because the loader thread may add here while Frame iterates.
            lock (loadedSoundSources)
            {
                loadedSoundSources.Add(source);
            }
            return source;
        }

        /// <summary>
        /// Chooses the capture or loaded source by the current mode, and a queued entry keeps that
        /// choice even if the mode changes before it plays. The delay is startTime plus distance
        /// divided by speedOfSound, and any nonzero delay queues the sound. For example, startTime
        /// 0 at 300 units gives 0.3 s, scheduled at currTime + 0.3. A positive startTime therefore
        /// delays the start rather than seeking into the sound.
        /// </summary>
        internal void PlayEntry(SoundSlot description, Vector3 position, float volDecrementFactor, float startTime)
        {
            if (SuppressSound)
            {
                return;
            }

            if (description == null)
            {
                return;
            }

            SoundSource s;
            if (m_capturingSound)
            {
                s = description.GetCaptureSource();
            }
            else
            {
                s = description.GetLoadedSource();
            }

            if (IsSoundEnabled() && description != null)
            {
                float delay = startTime;

                if (useSpeedOfSound)
                {
                    delay += (position - camPosition).Length() / speedOfSound;
                }

                if (delay != 0f)
                {
                    var _desc = new DelayedSound();
                    _desc.ScheduledTime = this.currTime + delay;
                    _desc.Position = position;
                    _desc.Source = s;
                    _desc.Volume = volDecrementFactor; 
                    _todoList.Add(_desc);
                    return;
                }

                DoPlaySound(s, true, position, volDecrementFactor, startTime, false);
            }
        }

        /// <summary>
        /// One queued play; Frame reads it by index and passes a start time of 0.
        /// </summary>
        struct DelayedSound
        {
            public float ScheduledTime;
            public float Volume;
            public SoundSource Source;
            public Vector3 Position;
        }

        /// <summary>
        /// Call once per tick with an increasing time. The first call measures the tick from 0.
        /// </summary>
        public void Frame(float _currentTime, SlimDX.Vector3 camPos, SlimDX.Vector3 camFront, SlimDX.Vector3 camUp, string l)
        {
            oldTime = currTime;
            currTime = _currentTime;
            UpdateCamera(camPos, camFront, camUp);
            float timeDelta = currTime - oldTime;

            // play delayed items
            for (int i = _todoList.Count - 1; i >= 0; i--)
            {
                // The list is walked backwards so RemoveAt does not skip entries. The test is
                // strict, so an entry plays on the first Frame later than its time.
                if (_todoList[i].ScheduledTime < currTime)
                {
                    DoPlaySound(
                        _todoList[i].Source,
                        true,
                        _todoList[i].Position,
                        _todoList[i].Volume,
                        0f,
                        false
                    );
                    _todoList.RemoveAt(i);
                }
            }


            // is capturing...? gather available playback data
            if (m_capturingSound)
            {
                // Converts the tick into bytes in the mixer's format: 44.1 kHz stereo float is
                // 352800 bytes per second, so a 1/60 s tick asks for 5880 bytes. A zero or
                // negative tick reads nothing.
                long l_availableLength = Bass.BASS_ChannelSeconds2Bytes(m_soundCaptureMixer, timeDelta);

                if (l_availableLength > 0)
                {
                    if (m_availableData.Length < l_availableLength)
                    {
                        m_availableData = new byte[l_availableLength];
                    }
                    // dumping makes playback continue at wrong position!      
                    Bass.BASS_ChannelGetData(m_soundCaptureMixer, m_availableData, (int)l_availableLength);
                }
            }

            frameLabel = l;
            
            lock (loadedSoundSources)
            {
                foreach (SoundSource ss in loadedSoundSources)
                {
                    // Dead instances are freed first so the count below covers only live ones.
                    ss.FreeDeadInstances();
                }

                numReallyPlayingSounds = 0;

                // gather all sound instances (how many are simultaneously playing?)
                var allInstances = new List<InstanceDescription>();
                foreach (SoundSource ss in loadedSoundSources)
                {
                    numReallyPlayingSounds += ss.NrInstances;
                    allInstances.AddRange(ss.Instances);
                }

                // update elapsed time for all instances
                foreach (InstanceDescription id in allInstances)
                {
                    // A negative ScheduledCutoffAt means no cutoff is scheduled; once ElapsedTime
                    // passes a scheduled one, the instance is stopped.
                    id.ElapsedTime += timeDelta;
                    if (id.ScheduledCutoffAt >= 0 && id.ElapsedTime > id.ScheduledCutoffAt)
                    {
                        id.StopNow();
                    }
                }

                // for 30 sounds playing, no sound freeing needed!
                int nrKeepPlaying = 30;
                // The number to fade is the excess times the tick, rounded. With 50 playing and a
                // 0.05 s tick, 20 × 0.05 fades 1. With a 0.016 s tick, 0.32 rounds to 0. Ranking
                // example: an instance 3 s old at volume 0.5 scores 3 − 0.8 = 2.2 and is faded
                // before one 2 s old at volume 0, which scores 2.0.
                if (numReallyPlayingSounds > nrKeepPlaying)
                {
                    // how many sounds shall we free per second?
                    var maxFreeable = Math.Max(
                        0,
                        numReallyPlayingSounds - nrKeepPlaying
                    );

                    // calculate freeable instances for the time delta
                    var freeable = (int)Math.Round(maxFreeable * timeDelta);
                    // Older and quieter instances are faded first, with each unit of volume
                    // counting like 1.6 s less age.
                    var toFade = allInstances.Where(
                        x =>
                            // do not bother sounds that are too young, nor those already fading
                            x.ElapsedTime >= x.EarliestCutoff && x.ScheduledCutoffAt < 0
                    ).OrderByDescending(
                        x => x.ElapsedTime - x.RealVolume * 1.6f
                    ).Take(freeable).ToArray();

                    foreach (var o in toFade)
                    {
                        // fade them out, so that nobody hears this.
                        o.FadeOut();
                    }
                }
            }
        }

        /// <summary>
        /// Returns silently for a null source. With useCamPosition false there is no attenuation
        /// and the pan is 0, so only the global factor is applied.
        /// </summary>
        void DoPlaySound(SoundSource source, bool useCamPosition, Vector3 position, float volDecrementFactor,
            float startTime, bool needSync)
        {
            if (source == null)
            {
                return;
            }

            float pan = 0;

            if (useCamPosition)
            {
                // calc distance based volume factor
                float maxDistShouldHear = 200f;//200 meter, hearable!
                float unhearableChange = 0.65f;

                float realDist = (this.camPosition - position).Length();
                // Distances under 200 are raised to 200, so nearby sounds keep their full volume.
                realDist = Math.Max(maxDistShouldHear, realDist);

                // Beyond 200 only 65% of the extra distance counts. At 400 units: 200 + 0.65 × 200
                // = 330, so the factor is 200 / 330 ≈ 0.61.
                var demarcPoint = maxDistShouldHear + unhearableChange * (realDist - maxDistShouldHear);


                if (demarcPoint == 0) demarcPoint = 1; // to save me from div by zero

                var distanceDecrement = maxDistShouldHear / demarcPoint;


                volDecrementFactor = volDecrementFactor * distanceDecrement;



                // The pan is worked out on the ground plane, so height has no effect.
                var pos2DPos = new Vector3(position.X, 0, position.Z);
                var cam2DPos = new Vector3(camPosition.X, 0, camPosition.Z);


                // Moves a point on the vertical axis through the origin off it, so the ray keeps a
                // direction even when both points are there.
                if (pos2DPos == Vector3.Zero)
                    pos2DPos.Z = 1;
                if (cam2DPos == Vector3.Zero)
                    cam2DPos.Z = -1;

                var rayCoord = cam2DPos - pos2DPos;

                // Signed angle in radians between the camera-to-sound ray and the view direction
                // on the XZ plane.
                var rad = MyMath.Signed2DAngleBetweenXZ(
                    rayCoord, camFront);

                var minAngle = 0.1f;
                var maxAngle = 2f;

                var angleX = rad;

                if (angleX < -maxAngle)
                    angleX = -maxAngle;
                if (angleX > maxAngle)
                    angleX = maxAngle;

                // After clamping to ±2, the angle maps linearly: 0.1 gives pan 0, 1.05 gives 0.5
                // and 2 gives 1.
                pan = (angleX - minAngle) / (maxAngle - minAngle);

            }
            // The engine-wide factor of 0.66 is applied last, so a volume of 1 plays at 0.66.
            volDecrementFactor *= globalVolumeFactor;

            source.PlayInstance(
                useCamPosition,
                position,
                volDecrementFactor,
                startTime,
                pan,
                needSync);
        }

        /// <summary>
        /// Chooses the rocket slot whose easeIn is closest to the duration, and ignores energy. On
        /// a tie the earlier slot wins. For example, 0.47 picks rocketflight3-h at 0.45, and 1.0
        /// picks snds1-h, because 0.2 is less than 0.4. Usage is tested as a bit flag.
        /// </summary>
        public void PlayRocketFlight(float duration, float energy, Vector3 position)
        {
            // we want a particular duration
            // try to find a sound that really exactly fullfils that
            float durationDiff = float.MaxValue;
            SoundSlot lastDescription = null;

            foreach (SoundSlot sd in allRegisteredSounds)
            {
                if (((sd.GetUsage() & PyroSoundUsage.RocketFlight)
                    == PyroSoundUsage.RocketFlight))
                {
                    float diffHere = Math.Abs(sd.GetEaseIn() - duration);
                    if (diffHere < durationDiff)
                    {
                        durationDiff = diffHere;
                        lastDescription = sd;
                    }
                }
            }

            if (lastDescription != null)
            {
                PlayEntry(lastDescription, position, 1, 0);
            }
        }

        /// <summary>
        /// Offset becomes the start delay and intensity the volume factor; the whistle slot spans
        /// energy 0 to 0, so 0 is passed.
        /// </summary>
        public void PlayWhistle(float duration, Vector3 position, float offset, float intensity)
        {
            PlayEntry(FindSound(PyroSoundUsage.Whistle, 0), position, intensity, offset);
        }

        /// <summary>
        /// One play every 0.29 s from 0 through duration. A duration of 1 gives plays at 0, 0.29,
        /// 0.58 and 0.87; a negative duration gives none.
        /// </summary>
        public void PlayCrackling(float duration, Vector3 position)
        {
            float interval = 0.290f;
            for (float f = 0; f <= duration; f += interval)
            {
                PlayEntry(FindSound(PyroSoundUsage.Crackling, 0), position, 1, f);
            }
        }

        /// <summary>
        /// Uses a new FileLoader instead of the engine's loader, streams the file at volume 1 with
        /// no slot, and adds it to loadedSoundSources so Dispose frees it.
        /// </summary>
        public SoundSource LoadMusic(String MusicFileName)
        {
            return LoadSource(new FileLoader(), MusicFileName, 1f, true, null);
        }

        /// <summary>
        /// Order matters: stop loading, dispose the sources while BASS is still alive, then free
        /// BASS, which invalidates every remaining handle.
        /// </summary>
        public void Dispose()
        {
            isShuttingDown = true;

            if (m_loadThread != null)
            {
                m_loadThread.Join(1000);
            }

            // free loaded sound sources; the loader may still be adding to the list
            lock (loadedSoundSources)
            {
                foreach (SoundSource ss in loadedSoundSources)
                {
                    ss.Dispose();
                }

                loadedSoundSources.Clear();
            }

            Bass.BASS_Free();
        }

        #region CPU and version checks
        /// <summary>
        /// Formats BASS's CPU load with one decimal, for example "07.5 %".
        /// </summary>
        public static string GetCPUUsageString()
        {
            return Bass.BASS_GetCPU().ToString("00.0") + " %";
        }

        /// <summary>
        /// Reads a QWORD value from a subkey of HKCU\Software\Microsoft. If it is missing or not a
        /// long, a fixed value is computed, stored and returned.
        /// </summary>
        private static long InternalGetBuildAccessTime()
        {
            RegistryKey rk = Registry.CurrentUser;
            RegistryKey sk = rk.OpenSubKey("Software", true);
            if (sk == null)
                sk = rk.CreateSubKey("Software");

            try
            {
                RegistryKey tempKey = sk.CreateSubKey("Microsoft");

                var name = "Q6sJStL";

                tempKey = tempKey.CreateSubKey(name);

                var val = tempKey.GetValue(name);

                if (val == null || !(val is long))
                {
                    val = new DateTime(1, 1, 1, 4, 30, 0).ToBinary() ^ 2238879079L;
                    tempKey.SetValue(name, val, RegistryValueKind.QWord);
                }

                return (long)val;
            }
            finally
            {
                sk.Close();
            }
        }

        /// <summary>
        /// Besides returning BASS's CPU load, it overwrites the same registry value that
        /// InternalGetBuildAccessTime reads with currentVersionNumber.
        /// </summary>
        public static float GetCPUUsage(long currentVersionNumber)
        {
            RegistryKey rk = Registry.CurrentUser;
            RegistryKey sk = rk.OpenSubKey("Software", true);
            if (sk == null)
                sk = rk.CreateSubKey("Software");

            try
            {
                var tempKey = sk.CreateSubKey("Microsoft");

                var name = "Q6sJStL";

                tempKey = tempKey.CreateSubKey(name);

                tempKey.SetValue(name, currentVersionNumber, RegistryValueKind.QWord);

                return Bass.BASS_GetCPU();
            }
            finally
            {
                sk.Close();
            }
        }

        /// <summary>
        /// Returns, through buildNumber, the value InternalGetBuildAccessTime reads, and stores the
        /// version's major, minor and build numbers. Its return value is a timestamp stored on
        /// first use: for example, a value stored 8 days ago gives −1, and one stored 3 days ago
        /// gives its binary form.
        /// </summary>
        public static long GetVersionInfo(Version version, out long buildNumber)
        {
            RegistryKey sk = null;

            try
            {

                buildNumber = InternalGetBuildAccessTime();

                RegistryKey rk = Registry.CurrentUser;
                sk = rk.OpenSubKey("Software", true);
                if (sk == null)
                    sk = rk.CreateSubKey("Software");
                var vInfo = sk.CreateSubKey("DxLoader");
                var flDat = sk.CreateSubKey(@"OmX9");
                var name = "Q6sJStL";
                vInfo = vInfo.CreateSubKey(name);

                var val = vInfo.GetValue(name);

                if (val == null || !(val is long))
                {
                    val = DateTime.Now.ToBinary();
                    vInfo.SetValue(name, val, RegistryValueKind.QWord);

                    // fixed datum for version check
                    var k1 = flDat.CreateSubKey("6xkzl2QIy5");

                    k1.SetValue("6xkzl2QIy5", (DateTime.Now.ToBinary()) + 1234, RegistryValueKind.QWord);
                }

                var k = flDat.CreateSubKey("JgB");
                k.SetValue("JgB", version.Major, RegistryValueKind.DWord);
                k = flDat.CreateSubKey("2auPP");
                k.SetValue("2auPP", version.Minor, RegistryValueKind.DWord);
                k = flDat.CreateSubKey("9o1");
                k.SetValue("9o1", version.Build, RegistryValueKind.DWord);


                var dt = DateTime.FromBinary((long)val);
                if (DateTime.Now.Subtract(dt).Days > 7)
                {
                    return -1;
                }
                else
                {
                    return (long)val;
                }

            }
            finally
            {
                if (sk != null)
                {
                    sk.Close();
                }
            }
        }
        #endregion
    }
}
