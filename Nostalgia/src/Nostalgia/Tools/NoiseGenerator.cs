using System;
using Nostalgia.Objects.DrawableObjects.SurfaceObjects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Resources;
using Nostalgia.Windows;
using OpenTK.Graphics.OpenGL;

namespace Nostalgia.Tools
{
    /// <summary>
    /// Animated fractal noise for the water's wave heights. Each octave blends two frames of
    /// random noise over time and is sampled at twice the frequency and Falloff times the
    /// amplitude of the octave before. Octaves 0-3 are summed into the first noise texture and
    /// octaves 4-7 into the second, which repeats 16 times as often; the height at a point is the
    /// sum of both textures there, as GetHeightDual computes it on the CPU.
    /// </summary>
    public class NoiseGenerator
    {
        #region Fields

        /// <summary>
        /// Texels per side of the noise frames and textures; a power of two, so coordinates wrap
        /// with a mask.
        /// </summary>
        private const int NoiseSize = 64;

        /// <summary>
        /// The number of random frames the octaves blend through.
        /// </summary>
        private const int NoiseFrames = 32;

        private readonly int octaves;

        private readonly float[][] frames;

        private readonly float[][] packedNoise = new float[2][];

        private readonly Texture2D[] noiseTextures = new Texture2D[2];

        private readonly Window window;

        private float animationSpeed;

        private float falloff;

        private float timeMultiplicator;

        /// <summary>
        /// The time in noise frames.
        /// </summary>
        private double time;

        /// <summary>
        /// The distance in texels the noise has drifted along X.
        /// </summary>
        private double offset;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the random frames and the two noise textures; the window's GL context must be
        /// current. At most 8 octaves are used.
        /// </summary>
        public NoiseGenerator(ObjectCollection objectCollection, Window window, int gridSizeX, int gridSizeY, int octaves, Grid3D grid)
        {
            this.window = window;
            this.octaves = Math.Min(octaves, 8);

            // A fixed seed gives the same sea on every start.
            Random random = new Random(0);
            this.frames = new float[NoiseFrames][];
            for (int frame = 0; frame < NoiseFrames; frame++)
            {
                this.frames[frame] = new float[NoiseSize * NoiseSize];
                for (int i = 0; i < NoiseSize * NoiseSize; i++)
                {
                    this.frames[frame][i] = Convert.ToSingle(random.NextDouble() * 2.0 - 1.0);
                }
            }

            for (int i = 0; i < 2; i++)
            {
                this.packedNoise[i] = new float[NoiseSize * NoiseSize];
                this.noiseTextures[i] = window.TextureManager.GetTexture2D(null, "Water noise " + i, NoiseSize, NoiseSize, true, false, true, PixelInternalFormat.R32f, PixelFormat.Red, PixelType.Float, false, false, 0);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the texels per second the noise drifts along X.
        /// </summary>
        public float AnimationSpeed
        {
            get { return this.animationSpeed; }
            set { this.animationSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the amplitude of each octave relative to the one before.
        /// </summary>
        public float Falloff
        {
            get { return this.falloff; }
            set { this.falloff = value; }
        }

        /// <summary>
        /// Gets the two noise textures: octaves 0-3 and octaves 4-7.
        /// </summary>
        public Texture2D[] NoiseTextures
        {
            get { return this.noiseTextures; }
        }

        /// <summary>
        /// Gets or sets the noise frames passed per second.
        /// </summary>
        public float TimeMultiplicator
        {
            get { return this.timeMultiplicator; }
            set { this.timeMultiplicator = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Advances the noise by the elapsed time and sums the octaves into the two packed maps.
        /// </summary>
        /// <param name="elapsedTime">The time in milliseconds since the last call.</param>
        public void CalculateNoise(long elapsedTime)
        {
            this.time += elapsedTime / 1000.0 * this.timeMultiplicator;
            this.offset += elapsedTime / 1000.0 * this.animationSpeed;

            int frame = Convert.ToInt32(Math.Floor(this.time) % NoiseFrames);
            float blend = Convert.ToSingle(this.time - Math.Floor(this.time));
            int drift = Convert.ToInt32(Math.Floor(this.offset) % NoiseSize);

            Array.Clear(this.packedNoise[0], 0, NoiseSize * NoiseSize);
            Array.Clear(this.packedNoise[1], 0, NoiseSize * NoiseSize);

            float amplitude = 1.0f;
            for (int octave = 0; octave < this.octaves; octave++)
            {
                // Each octave starts at another frame, so the octaves do not move in step.
                float[] from = this.frames[(frame + 7 * octave) % NoiseFrames];
                float[] to = this.frames[(frame + 7 * octave + 1) % NoiseFrames];
                float[] packed = this.packedNoise[octave / 4];
                int frequency = 1 << (octave % 4);

                for (int y = 0; y < NoiseSize; y++)
                {
                    for (int x = 0; x < NoiseSize; x++)
                    {
                        int source = ((x * frequency + drift + NoiseSize) & (NoiseSize - 1)) + ((y * frequency) & (NoiseSize - 1)) * NoiseSize;
                        packed[x + y * NoiseSize] += amplitude * (from[source] + blend * (to[source] - from[source]));
                    }
                }

                amplitude *= this.falloff;
            }
        }

        /// <summary>
        /// The height at a point of the noise, in fixed point: 4096 is one repeat of the first
        /// noise texture. Bilinear in both textures, with wrap-around.
        /// </summary>
        public float GetHeightDual(long u, long v)
        {
            // 4096 / 64 = 64 steps per texel in the first texture, 4 in the second, which repeats
            // 16 times as often.
            return Bilinear(this.packedNoise[0], u, v, 6) + Bilinear(this.packedNoise[1], u, v, 2);
        }

        /// <summary>
        /// Unloads the noise textures.
        /// </summary>
        public void Unload()
        {
            this.window.TextureManager.Remove(this.noiseTextures[0]);
            this.window.TextureManager.Remove(this.noiseTextures[1]);
        }

        /// <summary>
        /// Writes the packed noise into the two textures.
        /// </summary>
        public void UploadNoise()
        {
            for (int i = 0; i < 2; i++)
            {
                GL.BindTexture(TextureTarget.Texture2D, this.noiseTextures[i].TextureIndex);
                GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, NoiseSize, NoiseSize, PixelFormat.Red, PixelType.Float, this.packedNoise[i]);
            }
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }

        /// <summary>
        /// Bilinear sample of a packed map at fixed-point texel coordinates with the given number of
        /// fraction bits.
        /// </summary>
        private static float Bilinear(float[] map, long u, long v, int fractionBits)
        {
            long mask = (1L << fractionBits) - 1;
            int x0 = Convert.ToInt32((u >> fractionBits) & (NoiseSize - 1));
            int y0 = Convert.ToInt32((v >> fractionBits) & (NoiseSize - 1));
            int x1 = (x0 + 1) & (NoiseSize - 1);
            int y1 = (y0 + 1) & (NoiseSize - 1);
            float fx = Convert.ToSingle(u & mask) / (mask + 1);
            float fy = Convert.ToSingle(v & mask) / (mask + 1);

            float top = map[x0 + y0 * NoiseSize] + fx * (map[x1 + y0 * NoiseSize] - map[x0 + y0 * NoiseSize]);
            float bottom = map[x0 + y1 * NoiseSize] + fx * (map[x1 + y1 * NoiseSize] - map[x0 + y1 * NoiseSize]);
            return top + fy * (bottom - top);
        }

        #endregion
    }
}
