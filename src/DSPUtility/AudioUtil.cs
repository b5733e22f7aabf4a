/*
 * Converts PCM samples between raw bytes and floats in -1..1. 8-bit samples are unsigned, with 128
 * as silence. 16-bit samples take two bytes each, low byte first. NormToRaw clamps before it
 * scales, so an overloud mix cannot wrap when cast. Clamp and ScaleAudio return new arrays and
 * leave their input alone.
 */
using System;

namespace DSPUtility
{
    /// <summary>
    /// Conversions between raw PCM samples (8-bit unsigned or 16-bit little-endian signed) and
    /// samples normalised to -1..1.
    /// </summary>
    public static class AudioUtil
    {
        public static float[] RawToNorm(byte[] raw, int bitsPerSample)
        {
            // Any width other than 8 is read as 16-bit.
            if (bitsPerSample == 8)
            {
                float[] bytes = new float[raw.Length];
                for (int i = 0; i < raw.Length; i++)
                {
                    // Byte 0 gives -1, 128 gives 0 and 255 gives 127/128, just under 1.
                    bytes[i] = (raw[i] - 128) / 128f;
                }
                return bytes;
            }
            // An odd trailing byte is dropped, so 5 bytes make 2 samples.
            float[] samples = new float[raw.Length / 2];
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = BitConverter.ToInt16(raw, i * 2) / 32768f;
            }
            return samples;
        }

        public static byte[] NormToRaw(float[] samples, int bitsPerSample)
        {
            // Without this clamp, 1.5 would give 318 in the 8-bit branch, which is out of byte
            // range.
            samples = Clamp(samples);
            if (bitsPerSample == 8)
            {
                byte[] bytes = new byte[samples.Length];
                for (int i = 0; i < samples.Length; i++)
                {
                    // -1 gives 1, 0 gives 128 and 1 gives 255, so the output never holds 0.
                    bytes[i] = (byte)Math.Round(samples[i] * 127f + 128f);
                }
                return bytes;
            }
            byte[] raw = new byte[samples.Length * 2];
            for (int i = 0; i < samples.Length; i++)
            {
                // Scaling by 32767 lets 1 fit in a short; -1 gives -32767.
                short value = (short)Math.Round(samples[i] * 32767f);
                raw[i * 2] = (byte)value;
                raw[i * 2 + 1] = (byte)(value >> 8);
            }
            return raw;
        }

        /// <summary>
        /// The samples held to -1..1.
        /// </summary>
        public static float[] Clamp(float[] samples)
        {
            return Array.ConvertAll(samples, s => Math.Max(-1f, Math.Min(1f, s)));
        }

        public static float[] ScaleAudio(float[] samples, float scale)
        {
            return Array.ConvertAll(samples, s => s * scale);
        }
    }
}
