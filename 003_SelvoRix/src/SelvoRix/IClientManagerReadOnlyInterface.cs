using System;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// What the dispatcher's code may read of its gateway connections.
    /// </summary>
    public interface IClientManagerReadOnlyInterface
    {
        ClientHolder GetClientHolder(TurboVUi_Gateway_Client client);
    }

    /// <summary>
    /// A gateway connection's settings as the dispatcher keeps them.
    /// </summary>
    public class ClientHolder
    {
        public ClientHolder(TimeSpan transmitDelay)
        {
            TransmitDelay = transmitDelay;
        }

        /// <summary>
        /// How long to wait before transmitting on this connection.
        /// </summary>
        public TimeSpan TransmitDelay { get; private set; }
    }
}
