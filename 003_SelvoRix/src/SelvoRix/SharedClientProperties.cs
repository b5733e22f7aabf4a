using System.Collections.Generic;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// A gateway connection as the dispatcher uses it: the client and the properties that the
    /// dispatcher keeps for it in the gateway's settings.
    /// </summary>
    public class SharedClientProperties
    {
        private static readonly List<SharedClientProperties> allProperties = new List<SharedClientProperties>();

        public readonly TurboVUi_Gateway_Client client;
        private readonly SharedProperties properties;

        public SharedClientProperties(TurboVUi_Gateway_Client client, SharedProperties properties)
        {
            this.client = client;
            this.properties = properties;
            lock (allProperties)
            {
                allProperties.Add(this);
            }
        }

        /// <summary>
        /// Whether the gateway's audio is not played.
        /// </summary>
        public bool VolumeMuted
        {
            get { return properties.radioMute; }
            set { properties.radioMute = value; }
        }

        /// <summary>
        /// Whether the gateway's calls are recorded into the history.
        /// </summary>
        public bool AllowRecording
        {
            get { return properties.allowRecording; }
            set { properties.allowRecording = value; }
        }

        /// <summary>
        /// Whether texts go and come through the gateway.
        /// </summary>
        public bool AllowTexts
        {
            get { return properties.allowTexts; }
            set { properties.allowTexts = value; }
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

        /// <summary>
        /// The dispatcher no longer uses the client.
        /// </summary>
        public void Remove()
        {
            lock (allProperties)
            {
                allProperties.Remove(this);
            }
        }
    }
}
