namespace PyroSoundLib {
  public class InstanceDescription {
    public InstanceDescription(float realVolume, SoundSource source, int handle) {
      RealVolume = realVolume;
      Source = source;
      Handle = handle;
    }

    private float m;
    public float RealVolume {
      get { return m; }
      private set { m = value; }
    }
    

    private SoundSource n;
    public SoundSource Source {
      get { return n; }
      private set { n = value; }
    }

    private float o;
    public float ElapsedTime {
      get { return o; }
      set { o = value; }
    }

    private int p;
    public int Handle {
      get { return p; }
      private set { p = value; }
    }

    public float ScheduledCutoffAt = -1;

    public float EarliestCutoff {
      get {
        if (Source.GetEntry() == null) return 100000;
        return Source.GetEntry().GetLimits().Threshold;
      }
    }

    public void FadeOut() {
      float duration = (0.3f);
      Source.FadeOut(Handle, duration);
      ScheduledCutoffAt = ElapsedTime + duration;
    }

    public void StopNow() {
      Source.Stop(Handle);
    }
  }
}
