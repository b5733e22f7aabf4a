using System;

namespace DSPUtility
{
    public class WaveGenerator
    {
        /// <summary>
        /// A sine tone of the frequency, at the volume (0..1), as normalised samples.
        /// </summary>
        public float[] Create(int frequency, float volume, int samplesPerSecond, float lengthInSeconds)
        {
            float[] samples = new float[(int)(samplesPerSecond * lengthInSeconds)];
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = volume * (float)Math.Sin(2 * Math.PI * frequency * i / samplesPerSecond);
            }
            return samples;
        }
    }
}
