/*
 * Keeps a list of timed actions and, on each Frame call, runs every one whose ShouldExecute
 * reports it due at the base timer's frame timestamp.
 */
using System;
using System.Collections.Generic;
using SlimDX;

namespace SlimEngine
{
    public class EventPlanner
    {
        public delegate void ActionDelegate();

        private ITimer baseTimer;
        List<BaseEvent> events = new List<BaseEvent>();

        public EventPlanner(ITimer baseTimer)
        {
            this.baseTimer = baseTimer;
        }

        /// <param name="interval">in seconds</param>
        public void AddPeriodicEvent(Action action, float interval)
        {
            // A periodic event gets the current frame timestamp as its start time.
            events.Add(new PeriodicEvent(action, interval, baseTimer.FrameTimestamp));
        }

        public void AddSingleEvent(Action action, float startTime)
        {
            events.Add(new SingleEvent(action, startTime));
        }

        public void Frame()
        {
            // Events are checked in insertion order. An action must not add events while Frame
            // runs, because List enumeration throws if the list changes.
            foreach (BaseEvent e in this.events)
            {
                if (e.ShouldExecute(baseTimer.FrameTimestamp))
                {
                    e.Execute(baseTimer.FrameTimestamp);
                }
            }
        }
    }
}
