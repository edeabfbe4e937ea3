/*
 * Measures elapsed time in seconds from the Stopwatch tick counter, counted from when the timer
 * was constructed. The constructor turns the tick frequency into seconds per tick and takes one
 * reading as both the start time and the previous frame time. Frame() must be called once per
 * frame: it takes a new reading and stores the gap since the previous call, times Speed (which is
 * 1), as the frame time. FrameTimestamp reports the reading taken at the last Frame() call, while
 * CurrentTimeExact reads the counter live.
 */
using System;
using System.Diagnostics;

namespace SlimEngine {
    public class GlobalTimer : ITimer {
        long frequency;
        /// <summary>
        /// Seconds per tick. For example, at 10,000,000 ticks per second it is 1e-7, so a reading
        /// of 25,000,000 ticks becomes 2.5 seconds.
        /// </summary>
        double timecorrectionfactor;
        double frameTimestamp;
        double lastFrameTimestamp;

        /// <summary>
        /// Absolute seconds at construction, subtracted from readings so the float results count up
        /// from zero.
        /// </summary>
        double globalStartTime;

        double frameTime;

        // The performance counter through Stopwatch, which reads it on Windows and has its own
        // high-resolution clock elsewhere (kernel32 is Windows only).
        private static bool QueryPerformanceCounter(out long lpPerformanceCount) {
            lpPerformanceCount = Stopwatch.GetTimestamp();
            return true;
        }

        private static bool QueryPerformanceFrequency(out long lpFrequency) {
            lpFrequency = Stopwatch.Frequency;
            return true;
        }

        public GlobalTimer() {
            if (!QueryPerformanceFrequency(out frequency)) {
                throw new Exception("Can not query performance counter frequency.");
            }

            // invert
            timecorrectionfactor = 1.0 / frequency;

            long a;
            QueryPerformanceCounter(out a);
            frameTimestamp = (double)a * timecorrectionfactor;

            globalStartTime = frameTimestamp;
            lastFrameTimestamp = frameTimestamp;

            frameTime = 0.0;
        }

        /// <summary>
        /// Returns seconds, because the factor is 1/frequency.
        /// </summary>
        private double CounterToSeconds(long countervalue) {
            return (double)countervalue * timecorrectionfactor;
        }

        #region ITimer Members

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Advance(double time) {
            // does nothing, time is linear
        }

        public void Frame() {
            long a;
            QueryPerformanceCounter(out a);
            frameTimestamp = (double)a * timecorrectionfactor;
            // For example, a previous reading of 2.500 s and a new one of 2.516 s give a frame
            // time of 0.016 s.
            frameTime = (frameTimestamp - lastFrameTimestamp) * this.Speed;
            this.lastFrameTimestamp = frameTimestamp;
        }

        public float FrameTime => (float)frameTime;

        public float CurrentTimeExact {
            get {
                long a;
                QueryPerformanceCounter(out a);

                return (float)((double)a * timecorrectionfactor - globalStartTime);
            }
        }

        public float FrameTimestamp {
            [System.Diagnostics.DebuggerStepThrough]
            get { return (float)(frameTimestamp - globalStartTime); }
        }

        public Timer CreateChild(double timeSpeed, double startTime) {
            // The child gets the live time minus startTime. For example, 10 s now and startTime 4
            // pass 6.
            return new Timer(this, CurrentTimeExact - startTime, timeSpeed);
        }

        public ITimer CreateChild() {
            return CreateChild(1.0, 0);
        }

        public float Speed {
            get { return 1.0f; }
        }

        public double ExactFrameTime {
            get { return frameTime; }
        }

        #endregion

        #region ITimer Members


        /// <summary>
        /// The explicit interface member returns the class-typed overload's Timer as an ITimer.
        /// </summary>
        ITimer ITimer.CreateChild(double timeSpeed, double startTime) {
            return CreateChild(timeSpeed, startTime);
        }

        #endregion
    }
}
