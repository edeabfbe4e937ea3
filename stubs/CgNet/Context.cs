// Stand-in for the Cg runtime's context (CgNet.Context): plain, no compiler behind it. A context is
// a handle; every Context made on that handle (as the error handler does) sees the same listing.
using System;
using System.Collections.Generic;

namespace CgNet
{
    public class Context : IDisposable
    {
        private static readonly Dictionary<IntPtr, State> states = new Dictionary<IntPtr, State>();
        private static int lastHandle;
        private readonly IntPtr handle;

        public Context(IntPtr handle)
        {
            this.handle = handle;
        }

        public string LastListing
        {
            get { return GetState().Listing; }
        }

        /// <summary>
        /// No program runs, so there is nothing for the mode to time; it is not kept.
        /// </summary>
        public ParameterSettingMode ParameterSettingMode
        {
            set { }
        }

        public static Context Create()
        {
            lock (states)
            {
                IntPtr handle = new IntPtr(++lastHandle);
                states.Add(handle, new State());
                return new Context(handle);
            }
        }

        /// <summary>
        /// A source that does not define the entry function gives a program that is not compiled:
        /// the listing names the entry and the error handler is called with this context and
        /// ErrorType.CompilerError.
        /// </summary>
        public Program CreateProgram(ProgramType programType, string source, ProfileType profile, string entry, string[] args)
        {
            Program program = new Program(source, entry);
            if (program.IsCompiled)
            {
                GetState().Listing = string.Empty;
            }
            else
            {
                GetState().Listing = "error: entry function '" + entry + "' is not defined in the " + profile +
                    " program source";
                Cg.RaiseError(handle, ErrorType.CompilerError);
            }

            return program;
        }

        public void Dispose()
        {
            lock (states)
            {
                states.Remove(handle);
            }
        }

        private State GetState()
        {
            lock (states)
            {
                return states[handle];
            }
        }

        private class State
        {
            public string Listing;
        }
    }
}
