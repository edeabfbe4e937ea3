// Stand-in for the Cg runtime's OpenGL binding (CgNet.GL.CgGL): plain, no shading. Each profile
// class has one profile; enabling, disabling and unbinding change no GL state.
using System;

namespace CgNet.GL
{
    public static class CgGL
    {
        /// <summary>The stand-in makes no GL error checks to turn on or off.</summary>
        public static void SetDebugMode(bool debug)
        {
        }

        /// <summary>
        /// The profile of the given class (vertex, fragment or a tessellation stage).
        /// ProfileClass is the project's own enum, so it comes in as an Enum.
        /// </summary>
        public static ProfileType GetLatestProfile(Enum profileClass)
        {
            return (ProfileType)Enum.Parse(typeof(ProfileType), profileClass.ToString());
        }

        /// <summary>There is no compiler behind the stand-in, so there are no options to tune.</summary>
        public static void SetOptimalOptions(ProfileType profile)
        {
        }

        public static void EnableProfile(ProfileType profile)
        {
        }

        public static void DisableProfile(ProfileType profile)
        {
        }

        public static void UnbindProgram(ProfileType profile)
        {
        }
    }
}
