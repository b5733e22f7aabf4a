using System;
using System.Collections.Generic;
using DSPUtility;
using NAudio.Wave;

namespace SelvoRix
{
    /// <summary>
    /// Sends a wave file's audio in front of the voice, as the calls are sent: mono, 16 bits at
    /// 11025 samples a second.
    /// </summary>
    public class FileBeforeVoiceGenerator : IAudioBeforeVoiceGenerator
    {
        private readonly AudioFileBeforeVoiceSettings settings;

        public FileBeforeVoiceGenerator(AudioFileBeforeVoiceSettings settings)
        {
            this.settings = settings;
        }

        public override byte[] CreateAudioData()
        {
            List<float> mono = new List<float>();
            int rate;
            using (WaveFileReader reader = new WaveFileReader(settings.AudioFile))
            {
                rate = reader.WaveFormat.SampleRate;
                float[] frame;
                while ((frame = reader.ReadNextSampleFrame()) != null)
                {
                    float sum = 0;
                    foreach (float sample in frame)
                    {
                        sum += sample;
                    }
                    mono.Add(sum / frame.Length);
                }
            }
            // Each sample at 11025 a second takes the file's sample nearest before it.
            float[] samples = new float[(int)((long)mono.Count * 11025 / rate)];
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = mono[(int)((long)i * rate / 11025)];
            }
            return AudioUtil.NormToRaw(samples, 16);
        }
    }
}
