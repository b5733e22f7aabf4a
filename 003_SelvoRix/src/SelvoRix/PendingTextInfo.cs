using TurboVUi;
using TMSBackend;

namespace SelvoRix
{
    /// <summary>
    /// This is a value type, so two keys compare equal only when both the client and the TMS id
    /// match.
    /// </summary>
    internal struct TextMessageUniqueKey
    {
        public readonly TurboVUi_Gateway_Client Client;
        public readonly ushort TmsId;
        public TextMessageUniqueKey(TurboVUi_Gateway_Client client, ushort tmsId)
        {
            this.Client = client;
            this.TmsId = tmsId;
        }
    }

    /// <summary>
    /// Structure containing info on a pending text request. The text request sender is needed
    /// so that when a send acknowledge is received the text history for the TMS address can be updated.
    /// </summary>
    public class PendingTextInfo
    {
        /// <summary>
        /// The sending client is kept so that a later send acknowledge can be matched to this
        /// request by client and tmsID.
        /// </summary>
        public TurboVUi_Gateway_Client textSendingClient;
        public ushort tmsID;
        public ITextMessage message;

        public PendingTextInfo(ITextMessage msg, TurboVUi_Gateway_Client textSendingClient, ushort tmsID)
        {
            this.message = msg;
            this.textSendingClient = textSendingClient;
            this.tmsID = tmsID;
        }
    }
}
