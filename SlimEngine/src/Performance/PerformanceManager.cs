/*
 * Tracks a busy flag that BusyForOneFrame sets and FrameEnd clears, and has private helpers that
 * switch the garbage collector between low-latency and interactive latency modes.
 */
using SlimDX.Direct3D9;
using System.Runtime;

namespace SlimEngine.Performance
{
    public class PerformanceManager
    {
        bool busy = false;

        void PauseGC()
        {
            GCSettings.LatencyMode = GCLatencyMode.LowLatency;
        }

        void ContinueGC()
        {
            GCSettings.LatencyMode = GCLatencyMode.Interactive;
        }

        public PerformanceManager()
        {
        }
        public void BusyForOneFrame()
        {
            if (!busy)
            {
                busy = true;
            }
        }
        public void FrameEnd()
        {
            busy = false;
        }
    }
}
