/*
 * Holds raw float samples together with their sample rate and derives their length in seconds.
 */
namespace PyroSoundLib
{
    public class WaveData
    {
        float[] data;
        int m_sampleRate;

        public WaveData(float[] Data, int sampleRate)
        {
            data = Data;
            this.m_sampleRate = sampleRate;
        }

        public float[] Data
        {
            get { return data; }
        }

        public int sampleRate
        {
            get { return m_sampleRate; }
        }

        /// <summary>
        /// Divides the value count by the rate: 88200 values at 44100 give 2 s. Throws if Data is
        /// null.
        /// </summary>
        public float LengthInSeconds
        {
            get
            {
                return (float)Data.Length / 
                    sampleRate;
            }
        }
    }
}
