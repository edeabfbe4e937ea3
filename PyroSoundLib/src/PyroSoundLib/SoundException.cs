/*
 * Exception the engine throws when BASS cannot start the device, create or play the mixer, or load
 * a sound's data; messages include the BASS error name.
 */
using System;
using System.Runtime.Serialization;

namespace PyroSoundLib
{
    [Serializable]
    public class SoundException: Exception
    {
        //
        // For guidelines regarding the creation of new exception types, see
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp

        //
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp
        //
        public SoundException() { }
        public SoundException(string message) : base(message) { }
        public SoundException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Serialization constructor required by the Serializable pattern so the exception can be
        /// rebuilt from serialized data.
        /// </summary>
        protected SoundException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

    }
    
}
