/*
 * Tracks one playing sound instance: the volume it started at, its source, and the handle that the
 * source's FadeOut and Stop calls use to address it, with ElapsedTime advanced by the caller.
 */
namespace PyroSoundLib {
  public class InstanceDescription {
    public InstanceDescription(float realVolume, SoundSource source, int handle) {
      RealVolume = realVolume;
      Source = source;
      Handle = handle;
    }

    private float realVolume;
    public float RealVolume {
      get { return realVolume; }
      private set { realVolume = value; }
    }
    

    private SoundSource source;
    public SoundSource Source {
      get { return source; }
      private set { source = value; }
    }

    private float elapsedTime;
    public float ElapsedTime {
      get { return elapsedTime; }
      set { elapsedTime = value; }
    }

    private int handle;
    public int Handle {
      get { return handle; }
      private set { handle = value; }
    }

    /// <summary>
    /// -1 means no fade is scheduled; FadeOut sets it to the elapsed time at which the fade ends.
    /// </summary>
    public float ScheduledCutoffAt = -1;

    public float EarliestCutoff {
      get {
        // Without an entry this returns the fixed 100000 instead of a threshold from the entry's
        // limits.
        if (Source.GetEntry() == null) return 100000;
        return Source.GetEntry().GetLimits().Threshold;
      }
    }

    public void FadeOut() {
      float duration = 0.3f;
      Source.FadeOut(Handle, duration);
      // For example, ElapsedTime 2.0 gives a cutoff at 2.3, when the 0.3-second fade finishes.
      ScheduledCutoffAt = ElapsedTime + duration;
    }

    public void StopNow() {
      Source.Stop(Handle);
    }
  }
}
