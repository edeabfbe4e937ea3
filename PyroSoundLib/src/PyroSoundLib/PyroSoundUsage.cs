/*
 * Sound categories as distinct powers of two, so they can be tested as bit flags.
 */
namespace PyroSoundLib
{
    public enum PyroSoundUsage
    {
        Explosion = 1,
        Mortar = 2,
        Mine = 4,
        Crackling = 8,
        RocketFlight = 16,
        Whistle = 32
    }
}
