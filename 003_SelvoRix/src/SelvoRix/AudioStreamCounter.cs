using System;
using Microsoft.Win32;

namespace SelvoRix
{
    /// <summary>
    /// This class is used to generate unique client-session ids that the clients use as part of their unique stream_id's to the Gateway.
    /// </summary>
    public static class AudioStreamCounter
    {
        /// <summary>
        /// The key stays open for the life of the process so each new ID can be saved straight
        /// away.
        /// </summary>
        private static RegistryKey regKeyAppRoot;
        private static ushort audioStreamCounter;

        static AudioStreamCounter()
        {
            // Starts at 1 if the registry cannot be read; read failures are ignored.
            audioStreamCounter = 1;

            try
            {
                regKeyAppRoot = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\BraroRio\\TurboVUi\\");
                object objClientSessionCounter = regKeyAppRoot.GetValue("ServerAudioStreamCounter");
                if (objClientSessionCounter != null)
                {
                    audioStreamCounter = Convert.ToUInt16(objClientSessionCounter);
                }
                else
                {
                    audioStreamCounter = 1;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // Writes the start value back so the registry value exists for later runs.
                regKeyAppRoot.SetValue("ServerAudioStreamCounter", audioStreamCounter);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get a unique client-session id.
        /// </summary>
        /// <returns></returns>
        public static ushort GetUniqueAudioStreamId()
        {
            lock (typeof(AudioStreamCounter))
            {
                // The value wraps below 65535, so IDs run from 0 to 65534; for example, 65534 + 1
                // gives 0.
                audioStreamCounter = (ushort)((audioStreamCounter+1) % 65535);  // prevent overflow
                // Each ID is saved as it is issued, so numbering continues after a restart instead
                // of repeating from the start.
                regKeyAppRoot?.SetValue("ServerAudioStreamCounter", audioStreamCounter);
                return audioStreamCounter;
            }
        }
    }
}
