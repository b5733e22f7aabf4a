/*
 * Three public flags for recording audio, playing audio and allowing texts, each true by default.
 */
namespace SelvoRix
{
    public class GatewayProperties
    {
        public GatewayProperties()
        {

        }

        public bool RecordAudio = true;
        public bool PlayAudio = true;
        public bool AllowTexts = true;
    }
}
