using System.Collections.Generic;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// A gateway connection as the dispatcher uses it: the client and the properties that the
    /// dispatcher keeps for it.
    /// </summary>
    public class SharedClientProperties
    {
        private static readonly List<SharedClientProperties> allProperties = new List<SharedClientProperties>();

        public readonly TurboVUi_Gateway_Client client;

        public SharedClientProperties(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            lock (allProperties)
            {
                allProperties.Add(this);
            }
        }

        /// <summary>
        /// The properties kept for the client, or null for a client the dispatcher does not use.
        /// </summary>
        public static SharedClientProperties GetProperties(TurboVUi_Gateway_Client client)
        {
            lock (allProperties)
            {
                return allProperties.Find(p => p.client == client);
            }
        }

        /// <summary>
        /// Every client the dispatcher uses.
        /// </summary>
        public static SharedClientProperties[] GetAllProperties()
        {
            lock (allProperties)
            {
                return allProperties.ToArray();
            }
        }
    }
}
