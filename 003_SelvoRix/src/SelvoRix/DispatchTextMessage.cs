/*
 * Records one text message with its direction, gateway client, sender, recipient, TMS ID and
 * gateway time, plus an acknowledgement that starts Unknown until SetAck reports the result.
 * GetLocalUser and GetRemoteUser pick opposite ends of the message according to its direction.
 */
using System;
using TurboVUi;

namespace SelvoRix
{
    public class DispatchTextMessage
    {
        public event OnDispatchTextMessageAckChangeDel OnAckChange;

        public DispatchTextMessageDirection Direction { get; private set; }

        public TurboVUi_Gateway_Client Client { get; private set; }

        public User FromUser { get; private set; }

        public User ToUser { get; private set; }

        public UInt16 TmsId { get; private set; }

        public string Text { get; private set; }

        public DateTime GatewayDateTime { get; private set; }

        public DispatchTextMessageAck Ack { get; private set; }

        public DispatchTextMessage(DispatchTextMessageDirection dir, TurboVUi_Gateway_Client client, User fromUser, User toUser, UInt16 tmsid, string text, DateTime dt)
        {
            Direction = dir;
            Client = client;
            FromUser = fromUser;
            ToUser = toUser;
            TmsId = tmsid;
            Text = text;
            GatewayDateTime = dt;
            Ack = DispatchTextMessageAck.Unknown;
        }

        /// <summary>
        /// Each call overwrites the previous result and raises OnAckChange again; the event carries
        /// no arguments, so listeners read Ack from the message.
        /// </summary>
        public void SetAck(bool success)
        {
            Ack = success ? DispatchTextMessageAck.Success : DispatchTextMessageAck.Fail;

            if (OnAckChange != null)
                OnAckChange.Invoke();
        }

        public User GetLocalUser()
        {
            // ClientToRadio gives the sender and RadioToClient the recipient; ClientToClient and
            // any other value give null, which callers must handle.
            switch (Direction)
            {
                case DispatchTextMessageDirection.ClientToRadio:
                    return FromUser;
                case DispatchTextMessageDirection.RadioToClient:
                    return ToUser;
                case DispatchTextMessageDirection.ClientToClient:
                    return null;
            }

            return null;
        }

        public User GetRemoteUser()
        {
            // Mirror of GetLocalUser: the recipient for ClientToRadio, the sender for
            // RadioToClient.
            switch (Direction)
            {
                case DispatchTextMessageDirection.ClientToRadio:
                    return ToUser;
                case DispatchTextMessageDirection.RadioToClient:
                    return FromUser;
                case DispatchTextMessageDirection.ClientToClient:
                    return null;
            }

            return null;
        }
    }
}
