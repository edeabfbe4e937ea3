/*
 * A timer exposing frame timestamp, frame time, speed and exact current time, which can create
 * child timers with a given speed and start time or with no arguments.
 */
using System;

namespace SlimEngine
{
    public interface ITimer
    {
        ITimer CreateChild(Double timeSpeed, Double startTime);
        ITimer CreateChild();
        Single FrameTimestamp { get; }
        Single FrameTime { get; }
        Single Speed { get; }
        Single CurrentTimeExact { get; }
    }
}
