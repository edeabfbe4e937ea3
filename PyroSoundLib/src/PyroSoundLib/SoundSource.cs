/*
 * Abstract base for a loaded sound that can play many overlapping instances. Subclasses implement
 * starting, stopping, fading and cleanup of instances. The base holds the engine, the owning slot,
 * the default volume and the instance list. The engine plays instances through DoPlaySound, frees
 * dead ones each Frame, and reads Instances and NrInstances to limit how many sounds play at once.
 */
using System;
using System.Collections.Generic;
using FWsimShared;

using SlimDX;

using Un4seen.Bass;
using Un4seen.Bass.AddOn;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;

namespace PyroSoundLib
{
    public abstract class SoundSource: IDisposable
    {
        /// <summary>
        /// Invoked by SyncFunction while it holds the lock on this source.
        /// </summary>
        public SlimEngine.Action PlaybackStartDelegate;
        [NonSerialized]
        protected PyroSoundEngine engine;
        protected SYNCPROC SyncProc;

        /// <summary>
        /// The catalog slot this source was loaded for; null for music and other one-off loads.
        /// </summary>
        SoundSlot entry;
        
        public abstract int NrInstances { get; }

        public abstract void FadeOut(int handle, float fadeOutLength);

        internal abstract void PlayInstance(
                bool useCamPosition, Vector3 position, float volume, float startTime, float pan, bool needSync);

        public abstract void FreeDeadInstances();

        public abstract WaveData GetFirstChannelData();

        /// <summary>
        /// Stops one instance identified by its channel handle; Stop forwards here.
        /// </summary>
        internal abstract void StopInstance(int handle);
        
        /// <summary>
        /// Returned directly by Instances, so the engine works on these same instance objects when
        /// it ages, stops or fades them.
        /// </summary>
        List<InstanceDescription> instances = new List<InstanceDescription>();

        internal SoundSource(string fileName, PyroSoundEngine engine,
            float defaultVol, SoundSlot slot)
        {
            SetEntry(slot);

            DefaultVolume = defaultVol;
            this.engine = engine;
            this.FileName = fileName;
        }


        #region Properties
        public string FileName { get; set; }
        public float DefaultVolume { get; set; }
        
        #endregion

        internal SoundSlot GetEntry()
        {
            return entry;
        }

        private void SetEntry(SoundSlot value)
        {
            entry = value;
        }
    
        public List<InstanceDescription> Instances
        {
            get { return instances; }
        }

        public float Duration
        {
            get; protected set;
        }

        /// <summary>
        /// Does nothing while sound is disabled. It holds the same lock that SyncFunction takes and
        /// plays with no position or pan and with needSync true.
        /// </summary>
        public void Play2D(float startTime, float volume)
        {
            if (engine.IsSoundEnabled())
            {
                lock (this)
                {
                    PlayInstance(
                        false,
                        Vector3.Zero,
                        volume,
                        startTime,
                        0f,
                        true);
                }
            }
        }

        /// <summary>
        /// Parameters follow BASS's sync callback shape; all of them are ignored, and only the
        /// delegate is run.
        /// </summary>
        protected void SyncFunction(int handle, int channel, int data, IntPtr user)
        {
            lock (this)
            {
                if (PlaybackStartDelegate != null)
                {
                    PlaybackStartDelegate();
                }
            }
        }

        /// <summary>
        /// Stops one playing instance, by its channel handle.
        /// </summary>
        public void Stop(int handle)
        {
            StopInstance(handle);
        }

        /// <summary>
        /// Seconds into the sound that the latest instance has played. A source that keeps no
        /// channel to ask has none to report.
        /// </summary>
        public virtual float GetRealPlaybackPosition()
        {
            return 0f;
        }

        /// <summary>
        /// No-op by default, for sources with nothing to stop.
        /// </summary>
        public virtual void StopPlaying()
        { }

        /// <summary>
        /// No-op by default; the engine calls it on every loaded source at shutdown, before BASS is
        /// freed.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
