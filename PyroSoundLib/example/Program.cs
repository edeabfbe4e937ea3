using System;
using System.IO;
using FWsimShared;
using PyroSoundLib;
using SlimDX;

namespace PyroSoundExample
{
    /// <summary>
    /// What a caller of PyroSoundLib does: an engine over the placeholder sounds in sounds/, a
    /// burst, a rocket, a whistle and crackling at positions, three seconds of simulated frames
    /// with a moving listener, all of it captured to a WAV file (first argument, or a file in the
    /// temp folder).
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string soundDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sounds") + Path.DirectorySeparatorChar;
            string wavFile = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "pyrosound-capture.wav");

            // load on this thread, so every slot is ready when StartSoundLoading returns
            PyroSoundEngine.ThreadedLoading = false;

            using (var engine = new PyroSoundEngine(new FileLoader(), soundDir, 1f, true, true, IntPtr.Zero))
            {
                engine.StartSoundLoading(soundDir);

                SoundSource music = engine.LoadMusic(soundDir + "whistle.ogg");
                music.PlaybackStartDelegate = () => Console.WriteLine("music: playback started ({0:0.00} s long)", music.Duration);

                Console.WriteLine("capturing to {0}: {1}", wavFile, engine.StartSoundCapture(wavFile));

                Vector3 front = new Vector3(0, 0, 1);
                Vector3 up = new Vector3(0, 1, 0);
                music.Play2D(0, 1);
                engine.PlaySound(new Vector3(0, 200, 300), PyroSoundUsage.Explosion, 60, 1);
                engine.PlaySound(new Vector3(-100, 250, 400), PyroSoundUsage.Mortar, 1000, 1);
                engine.PlayRocketFlight(1.2f, 50, new Vector3(50, 0, 100));
                engine.PlayWhistle(2, new Vector3(0, 150, 200), 0.5f, 0.8f);
                engine.PlayCrackling(1, new Vector3(20, 220, 300));

                for (int frame = 0; frame <= 150; frame++)
                {
                    float time = frame * 0.02f;
                    Vector3 listener = new Vector3(time * 10, 2, 0);
                    engine.Frame(time, listener, front, up, null);
                    if (frame % 25 == 0)
                    {
                        Console.WriteLine("t = {0:0.00} s, listener at x = {1:0.0}: {2} sounds playing",
                            time, listener.X, engine.NrPlayingSounds);
                    }
                }

                Console.WriteLine("capture stopped: {0}", engine.StopSoundCapture());
            }

            using (var reader = new BinaryReader(File.OpenRead(wavFile)))
            {
                reader.BaseStream.Position = 22;
                int channels = reader.ReadInt16();
                int rate = reader.ReadInt32();
                reader.BaseStream.Position = 34;
                int bits = reader.ReadInt16();
                reader.BaseStream.Position = 40;
                int dataBytes = reader.ReadInt32();
                Console.WriteLine("wrote {0}: {1} bytes, {2} Hz, {3} channels, {4}-bit, {5:0.00} s",
                    wavFile, reader.BaseStream.Length, rate, channels, bits,
                    (double)dataBytes / (rate * channels * bits / 8));
            }
            return 0;
        }
    }
}
