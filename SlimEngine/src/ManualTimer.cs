namespace SlimEngine {
	/// <summary>
	/// An "ITimer" that can be incremented manually for timelines that are supposed to be
	/// fixed-step
	/// </summary>
	public class ManualTimer : ITimer {
		float currentTime;
		float frameTime;
		public ManualTimer() {
		}

		public ITimer CreateChild(double timeSpeed, double startTime) {
			// The child's start offset is this timer's time minus startTime; with the defaults it
			// starts at the current time.
			return new Timer(this, currentTime - startTime, timeSpeed);
		}
		public ITimer CreateChild() {
			return CreateChild(1, 0);
		}


		/// <summary>
		/// Is invoked by the parent engine/whoever is using this timer to advance it.
		/// </summary>
		/// <param name="time">Time step.</param>
		public void ManualAdvance(float time) {
			// The step accumulates into the timestamp and is also kept as the last frame's
			// duration; a negative step moves time backwards.
			currentTime += time;
			frameTime = time;
		}
		public float FrameTimestamp {
			get { return currentTime; }
		}

		/// <summary>
		/// Time elapsed in the current cycle.
		/// </summary>
		public float FrameTime {
			get { return frameTime; }
		}
		/// <summary>
		/// Time speed in relation to engine time, always 1.0 here
		/// </summary>
		public float Speed {
			get { return 1; }
		}
		public float CurrentTimeExact {
			get { return FrameTimestamp; }
		}
	}
}
