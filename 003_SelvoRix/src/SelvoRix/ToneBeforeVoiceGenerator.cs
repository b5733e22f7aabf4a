using DSPUtility;
using System;
using System.IO;
using System.Linq;

namespace SelvoRix
{
    /// <summary>
    /// Class to generate a byte array containing audio data from configured tone settings.
    /// </summary>
    public class ToneBeforeVoiceGenerator : IAudioBeforeVoiceGenerator
    {
        TonesBeforeVoiceSettings settings;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="settings">Tone settings</param>
        public ToneBeforeVoiceGenerator(TonesBeforeVoiceSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Ceate byte array based on tone settings given to constructor
        /// </summary>
        /// <returns></returns>
        public override byte[] CreateAudioData()
        {
            WaveGenerator waveGen = new WaveGenerator();
            MemoryStream s = new MemoryStream();
            int RepeatCount = settings.RepeatTones;
            // With zero or one tone, repeating adds nothing useful, so a single pass is forced.
            // With zero tones the result is an empty array.
            if (settings.Tones.Length <= 1)
                RepeatCount = 1;
            // A RepeatTones of zero or less gives an empty array when there are two or more tones.
            for (int i = 0; i < RepeatCount; i++)
            {
                foreach (ToneParams param in settings.Tones)
                {
                    byte[] raw = CreateToneData(waveGen, param.Freq1, param.LenInSecs, param.Volume);
                    s.Write(raw, 0, raw.Length);
                }
            }

            return s.ToArray();
        }

        /// <summary>
        /// Create audio data from given params
        /// </summary>
        /// <param name="freq">Frequency in hertz</param>
        /// <param name="lenInSecs">Length of tone in seconds</param>
        /// <param name="volume">Volume from 0.0f to 1.0f</param>
        /// <returns>Audio bytes</returns>
        byte[] CreateToneData(WaveGenerator waveGen, int freq, float lenInSecs, float volume)
        {
            float[] floatAudio = null;
            // A frequency of 0 means silence of the given length. For example, 0.5 s gives 5512
            // zero samples.
            if (0 == freq)
            {
                // The 11025 Hz rate must match the rate passed to waveGen.Create so gaps and tones
                // line up. Fractional samples are truncated.
                floatAudio = new float[(Int32)(11025f * lenInSecs)];
            }
            else
            {
                floatAudio = waveGen.Create(freq, volume, 11025, lenInSecs);
            }

            // Samples are converted to 16-bit raw audio, so each sample becomes two bytes.
            byte[] rawAudio = AudioUtil.NormToRaw(floatAudio, 16);
            return rawAudio;
        }
    }
}
