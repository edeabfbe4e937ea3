/*
 * Records how long named activities take in each frame, using a GlobalTimer's exact time.
 * StartNewFrame must be called before Start. It archives the previous frame, so a frame is stored
 * only when the next one begins. Starting an activity first ends any activity still running.
 */
using SlimEngine;
using System.Collections.Generic;

namespace SlimEngine
{
    public class FrameData
    {
        public Dictionary<string, double> Data = new Dictionary<string, double>();
    }

    public class MyProfiler
    {
        List<FrameData> frameData = new List<FrameData>();

        FrameData currentFrame = null;
        string currentActivity = null;
        double startTime;

        GlobalTimer timer;

        public MyProfiler()
        {
            timer = new GlobalTimer();
        }

        public void StartNewFrame()
        {
            if (currentFrame != null)
            {
                frameData.Add(currentFrame);
            }

            currentFrame = new FrameData();
        }

        public void Start(string activityName)
        {
            if (currentActivity != null)
            {
                End();
            }

            currentActivity = activityName;
            startTime = timer.CurrentTimeExact;
        }

        public void End()
        {
            // A name can appear only once per frame, because Dictionary.Add throws on a repeated
            // key. Calling End with no running activity passes a null key, which also throws.
            currentFrame.Data.Add(currentActivity, timer.CurrentTimeExact - startTime);
            currentActivity = null;
        }
    }
}
