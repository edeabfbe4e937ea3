/*
 * An event that runs again whenever more than interval seconds have passed since its last run. The
 * last-run time starts at -1000, so an event with interval 2 fires at once for any time above
 * -998.
 */
using System;

namespace SlimEngine
{
    public class PeriodicEvent : BaseEvent
    {
        protected float interval; // seconds
        private float startTime;

        /// <summary>
        /// Time at which the event was last executed. 
        /// </summary>
        private float timeOfLastExecution = -1000;

        public PeriodicEvent(Action action, float interval, float startTime)
            : base(action)
        {
            this.interval = interval;
            this.startTime = startTime;
        }

        public override bool ShouldExecute(float currentTime)
        {
            float futureExecTime = this.timeOfLastExecution + this.interval;
            // The test is strictly greater: with interval 0.5 and a last run at 10, time 10.5
            // waits and 10.51 runs.
            return currentTime > futureExecTime;
        }

        public override void Execute(float currentTime)
        {
            base.Execute(currentTime);
            this.timeOfLastExecution = currentTime;
        }
    }
}
