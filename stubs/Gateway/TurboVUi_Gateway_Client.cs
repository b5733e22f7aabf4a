// Stand-in for the radio gateway's client library (the gateway is a host that is not here): a
// connection to one gateway, with the members the parts call. Compiled into DispatchCore, since
// it shares the TurboVUi types.
namespace TurboVUi
{
    /// <summary>
    /// A connection to one radio gateway.
    /// </summary>
    public class TurboVUi_Gateway_Client
    {
        /// <summary>
        /// The gateway's address.
        /// </summary>
        public TurboVUiEndPoint Host { get; private set; }

        public string GatewayName { get; private set; }

        /// <summary>
        /// Keys the radio to talk to the user. No gateway is here, so nothing goes on the air.
        /// </summary>
        public void BeginTransmit(User user)
        {
        }

        /// <summary>
        /// Dekeys the radio.
        /// </summary>
        public void EndTransmit()
        {
        }

        /// <summary>
        /// Sends the user's radio a call alert. No gateway is here, so nothing is sent.
        /// </summary>
        public void SendCallAlert(User user)
        {
        }

        /// <summary>
        /// Asks the user's radio to answer a radio check. No gateway is here, so nothing is sent.
        /// </summary>
        public void SendRadioCheck(User user)
        {
        }

        /// <summary>
        /// Sends the user's radio a text. No gateway is here, so nothing is sent.
        /// </summary>
        public void SendTextMessage(User user, string text)
        {
        }

        /// <summary>
        /// Asks the user's radio for its position. No gateway is here, so nothing is asked and no
        /// answer comes.
        /// </summary>
        public void ImmediateLocationRequest(User user, bool unused)
        {
        }

        /// <summary>
        /// No gateway is here, so the connection is never up.
        /// </summary>
        public bool IsConnected()
        {
            return false;
        }

        public bool IsRadioConnected
        {
            get { return false; }
        }

        public CALL_DIRECTION CallDirection
        {
            get { return CALL_DIRECTION.IDLE; }
        }

        /// <summary>
        /// Raises or clears the radio's emergency. No gateway is here, so nothing is sent.
        /// </summary>
        public void SetEmergencyState(bool emergency)
        {
        }

        /// <summary>
        /// Presses one of the radio's programmable buttons. No gateway is here, so nothing is sent.
        /// </summary>
        public void PressButton(PUI_ID button, PUI_STATE state)
        {
        }

        /// <summary>
        /// Moves the radio to a zone and channel. No gateway is here, so nothing is sent.
        /// </summary>
        public void ChangeChannel(ushort zone, ushort channel)
        {
        }
    }

    public enum CALL_DIRECTION
    {
        IDLE,
        TRANSMIT,
        RECEIVE
    }

    /// <summary>
    /// The radio's programmable buttons.
    /// </summary>
    public enum PUI_ID
    {
        PUI_P_BUTTON_1,
        PUI_P_BUTTON_2,
        PUI_P_BUTTON_3,
        PUI_P_BUTTON_4
    }

    public enum PUI_STATE
    {
        PUI_STATE_P_BUTTON_PRESS,
        PUI_STATE_P_BUTTON_HOLD
    }
}
