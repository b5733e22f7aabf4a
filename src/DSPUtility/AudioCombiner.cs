using System;
using System.Collections.Generic;

namespace DSPUtility
{
    /// <summary>
    /// Mixes clips of normalised samples onto one timeline; where clips overlap their samples add.
    /// </summary>
    public class AudioCombiner
    {
        private readonly List<float> samples = new List<float>();

        public void Add(float[] clip, int startSample)
        {
            while (samples.Count < startSample + clip.Length)
            {
                samples.Add(0f);
            }
            for (int i = 0; i < clip.Length; i++)
            {
                samples[startSample + i] += clip[i];
            }
        }

        /// <summary>
        /// The mix, held to -1..1.
        /// </summary>
        public float[] GetBytes()
        {
            return AudioUtil.Clamp(samples.ToArray());
        }
    }
}
