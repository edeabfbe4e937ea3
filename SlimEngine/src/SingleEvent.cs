/*
 * Gives an event whose action becomes due once the current time reaches its start time;
 * ShouldExecute stays true at every later time.
 */
using System;

namespace SlimEngine
{
    class SingleEvent : BaseEvent
    {
        float startTime;
        public SingleEvent(Action action, float startTime)
            : base(action)
        {
            this.startTime = startTime;
        }

        public override bool ShouldExecute(float currentTime)
        {
            return currentTime >= startTime;
        }
    }
}
