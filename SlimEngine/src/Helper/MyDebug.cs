/*
 * Plays the standard console beep when called.
 */
using System;

namespace SlimEngine.Helper
{
    public static class MyDebug
    {
        public static void Beep()
        {
            Console.Beep();
        }
    }
}
