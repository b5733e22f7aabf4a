namespace SelvoRix
{
    /// <summary>
    /// Class to generate byte[] array to send in front of an audio transmission.
    /// This implementation returns an empty array.
    /// </summary>
    public class EmptyVoiceGenerator : IAudioBeforeVoiceGenerator
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public EmptyVoiceGenerator()
        {
        }

        /// <summary>
        /// Return an empty audio data array
        /// </summary>
        /// <returns>Empty byte array</returns>
        public override byte[] CreateAudioData()
        {
            // A zero-length array lets callers prepend it without a null check.
            return new byte[0];
        }
    }
}
