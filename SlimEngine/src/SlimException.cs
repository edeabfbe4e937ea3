/*
 * An engine-specific exception with the standard set of constructors: none, a message, a message
 * with an inner exception, and the protected serialization constructor that rebuilds a serialized
 * instance.
 */
using System;
using System.Runtime.Serialization;

namespace SlimEngine
{
    [Serializable]
    public class SlimException : Exception
    {

        public SlimException() : base() { }
        public SlimException(string message) : base(message) { }
        public SlimException(string message, Exception inner)
            : base(message, inner) { }
        protected SlimException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
