using System;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// What the dispatcher's code may read of its gateway connections.
    /// </summary>
    public interface IClientManagerReadOnlyInterface
    {
        /// <summary>
        /// Raised when a gateway connection is made for a gateway of the layout.
        /// </summary>
        event OnClientListAddClientDel OnClientListAddClient;

        ClientHolder GetClientHolder(TurboVUi_Gateway_Client client);

        /// <summary>
        /// The gateways of the layout, in its order, each with its connection.
        /// </summary>
        ClientHolder[] GetAllClientHolders();

        TurboVUi_Gateway_Client[] GetAllClients();

        /// <summary>
        /// The connection of the gateway at this primary or secondary address, or null.
        /// </summary>
        TurboVUi_Gateway_Client FindClientByAddress(ObleRoClientConnectionDefinition address);

        /// <summary>
        /// The connections of the gateways at these addresses ("host:port"); addresses that name
        /// no gateway are left out.
        /// </summary>
        TurboVUi_Gateway_Client[] FindClientsByAddress(string[] addresses);

        /// <summary>
        /// The primary address of each connection's gateway.
        /// </summary>
        ObleRoClientConnectionDefinition[] GetClientAddresses(TurboVUi_Gateway_Client[] clients);
    }

    /// <summary>
    /// A gateway of the layout and its connection, as the dispatcher keeps them.
    /// </summary>
    public class ClientHolder
    {
        public ClientHolder(GatewayConnectionSettings settings, TurboVUi_Gateway_Client client)
        {
            Settings = settings;
            Client = client;
            PrimarySecondary = ConnectionPriSecEnum.Auto;
        }

        public GatewayConnectionSettings Settings { get; internal set; }

        public TurboVUi_Gateway_Client Client { get; private set; }

        /// <summary>
        /// How long to wait before transmitting on this connection.
        /// </summary>
        public TimeSpan TransmitDelay
        {
            get { return TimeSpan.FromMilliseconds(Settings.transmitDelay); }
        }

        /// <summary>
        /// Which of the gateway's addresses the connection may use; Auto tries the primary, then
        /// the secondary when one is set.
        /// </summary>
        public ConnectionPriSecEnum PrimarySecondary { get; set; }

        /// <summary>
        /// Whether the licence leaves a connection for this gateway.
        /// </summary>
        public bool AllowToConnect { get; internal set; }

        /// <summary>
        /// Whether the next try goes to the secondary address.
        /// </summary>
        internal bool TrySecondary { get; set; }

        /// <summary>
        /// Whether the settings name a secondary address.
        /// </summary>
        public bool HasSecondary
        {
            get { return !string.IsNullOrEmpty(Settings.secondaryAddress) && new ObleRoClientConnectionDefinition(Settings.secondaryAddress).Address.ToString() != "0.0.0.0"; }
        }
    }
}
