using System;

namespace SelvoRix
{
    /// <summary>
    /// Class to generate byte[] array to send in front of an audio transmission.
    /// </summary>
    public abstract class IAudioBeforeVoiceGenerator
    {
        /// <summary>
        /// Abstract function to build a byte array of audio data based on the settings configured for the instance.
        /// </summary>
        /// <returns></returns>
        public abstract byte[] CreateAudioData();

        /// <summary>
        /// Create an IAudioBeforeVoiceGenerator based on the given settings.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static IAudioBeforeVoiceGenerator Create(WizardAudioBeforeVoiceSettings settings)
        {
            // Any enum value not listed here throws, so adding a new function means adding a
            // branch.
            if (settings.Function == AudioBeforeVoiceEnum.None)
                return new EmptyVoiceGenerator();
            else if (settings.Function == AudioBeforeVoiceEnum.FromFile)
                return new FileBeforeVoiceGenerator(settings.audioFileSettings);
            else if (settings.Function == AudioBeforeVoiceEnum.FromToneParams)
                return new ToneBeforeVoiceGenerator(settings.toneSettings);
            else
                throw new Exception("Audio before voice function not supported: " + settings.Function.ToString());
        }

    }
}
