using System;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// What the gateway status table shows of one gateway of the layout, read when it is made.
    /// Two are equal when they are of the same gateway, so a status read again updates its row.
    /// </summary>
    public class GatewayStatusInfo
    {
        public GatewayStatusInfo(ClientHolder clientHolder, IClientManagerReadOnlyInterface clientManager)
        {
            ClientHolder = clientHolder;
            Client = clientHolder.Client;
            Address = clientHolder.Settings.address;
            SecondaryAddress = clientHolder.Settings.secondaryAddress;
            AllowToConnect = clientHolder.AllowToConnect;
            IsConnected = Client.IsConnected();
            IsRadioConnected = Client.IsRadioConnected;
            // The answer of the last login while it holds; a login that held and was lost, and a
            // gateway that the licence leaves out, are not connected.
            LoginReply = IsConnected ? LOGIN_REPLY.CONNECTED
                : Client.LoginReply == LOGIN_REPLY.ACCEPTED || !AllowToConnect ? LOGIN_REPLY.NOT_CONNECTED : Client.LoginReply;
            GatewayName = Client.GatewayName;
            GatewayMajVers = Client.GatewayMajVers;
            GatewayMinVers = Client.GatewayMinVers;
            GatewayBuildVers = Client.GatewayBuildVers;
            RadioFirmwareVersion = Client.RadioFirmwareVersion;
            GatewayTime = Client.GatewayTime;
            SharedClientProperties properties = SharedClientProperties.GetProperties(Client);
            AllowRecording = properties != null && properties.AllowRecording;
            VolumeMuted = properties != null && properties.VolumeMuted;
            AllowTexts = properties != null && properties.AllowTexts;
        }

        public ClientHolder ClientHolder { get; private set; }
        public TurboVUi_Gateway_Client Client { get; private set; }

        /// <summary>
        /// The gateway's addresses as the layout keeps them, "host:port".
        /// </summary>
        public string Address { get; private set; }
        public string SecondaryAddress { get; private set; }

        /// <summary>
        /// Whether the licence leaves a connection for the gateway.
        /// </summary>
        public bool AllowToConnect { get; private set; }

        /// <summary>
        /// Whether the gateway's settings wait to be applied; the layout's gateways are applied as
        /// they change, so they never wait.
        /// </summary>
        public bool RequiresSaving { get; private set; }

        public LOGIN_REPLY LoginReply { get; private set; }
        public bool IsConnected { get; private set; }
        public bool IsRadioConnected { get; private set; }
        public string GatewayName { get; private set; }
        public ushort GatewayMajVers { get; private set; }
        public ushort GatewayMinVers { get; private set; }
        public ushort GatewayBuildVers { get; private set; }
        public string RadioFirmwareVersion { get; private set; }

        /// <summary>
        /// The gateway's clock, in UTC.
        /// </summary>
        public DateTime GatewayTime { get; private set; }
        public bool AllowRecording { get; private set; }
        public bool VolumeMuted { get; private set; }
        public bool AllowTexts { get; private set; }

        public override bool Equals(object obj)
        {
            GatewayStatusInfo other = obj as GatewayStatusInfo;
            return other != null && other.ClientHolder == ClientHolder;
        }

        public override int GetHashCode()
        {
            return ClientHolder.GetHashCode();
        }

        public static bool operator ==(GatewayStatusInfo a, GatewayStatusInfo b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(GatewayStatusInfo a, GatewayStatusInfo b)
        {
            return !(a == b);
        }
    }
}
