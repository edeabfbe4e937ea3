/*
 * Defines a parameterless Action delegate and an application that adds Init, Terminate and a Run
 * flag to frame handling.
 */
using System;
using System.Windows.Forms;

namespace SlimEngine
{
    public delegate void Action();

    public interface IApplication : IFrameHandler
    {
        Boolean Init();
        void Terminate();
        Boolean Run { get; }
    }
}
