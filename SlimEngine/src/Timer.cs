/*
 * A timer derived from a parent. Its timestamps are the parent's minus a start offset, scaled by
 * Speed, and its frame time is the parent's scaled by Speed.
 */
namespace SlimEngine
{
    public class Timer : ITimer
    {
        private ITimer parent;
		private double startTime;
		
        public float Speed { get; private set; }

		internal Timer(ITimer parent, double startTime, double speedRelativeToParent)
        {
            this.parent = parent;
            this.Speed = (float)speedRelativeToParent;
            this.startTime = startTime;
        }

        public void ChangeOffset(double delta)
        {
            // Subtracting delta moves every reading forward by delta times Speed.
            this.startTime -= delta;
        }

        public ITimer CreateChild(double timeSpeed, double startTime)
        {
            // With FrameTimestamp 10 and startTime 3, the offset is 7, so a speed-1 child reads 3
            // now.
            return new Timer(this, FrameTimestamp - startTime, timeSpeed);
        }

        public ITimer CreateChild()
        {
            return CreateChild(1, 0);
        }

        public float FrameTimestamp {
            get { return (float)((parent.FrameTimestamp - startTime) * Speed); }
        }

        public float FrameTime {
            get { return parent.FrameTime * Speed; }
        }

        public float CurrentTimeExact {
            get { return (float)(parent.CurrentTimeExact - startTime) * Speed; }
        }
    }
}
