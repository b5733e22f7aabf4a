namespace Shared
{
    /// <summary>
    /// The format of the dispatch recordings: mono, 16 bits at 11025 samples a second.
    /// </summary>
    public static class GlobalAudioSettings
    {
        public static readonly AudioFormat AudioSettings = new AudioFormat { SamplesPerSecond = 11025, BitsPerSample = 16 };

        public class AudioFormat
        {
            public int SamplesPerSecond { get; set; }

            public int BitsPerSample { get; set; }
        }
    }
}
