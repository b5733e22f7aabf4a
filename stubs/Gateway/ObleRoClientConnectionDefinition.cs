// Stand-in for the radio gateway's client library (the gateway is a host that is not here): a
// gateway's address as the dispatcher types it, a host name or IP address and a port.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace TurboVUi
{
    public class ObleRoClientConnectionDefinition
    {
        /// <summary>
        /// The gateways' port when none is given.
        /// </summary>
        public const uint DefaultPort = 48222;

        private readonly string host;
        private readonly string text;
        private IPAddress address;

        /// <summary>
        /// "host:port", or a host alone on the default port.
        /// </summary>
        public ObleRoClientConnectionDefinition(string hostOrIp)
        {
            text = hostOrIp.Trim();
            int colon = hostOrIp.LastIndexOf(':');
            uint port;
            if (colon > 0 && uint.TryParse(hostOrIp.Substring(colon + 1), out port))
            {
                host = hostOrIp.Substring(0, colon).Trim();
                Port = port;
            }
            else
            {
                host = hostOrIp.Trim();
                Port = DefaultPort;
            }
        }

        public ObleRoClientConnectionDefinition(string hostOrIp, uint port)
        {
            host = hostOrIp.Trim();
            text = host;
            Port = port;
        }

        /// <summary>
        /// As the constructor reads it; throws FormatException on a text that is no host name or
        /// address, or on a port outside 1 to 65535.
        /// </summary>
        public static ObleRoClientConnectionDefinition Parse(string hostOrIp)
        {
            ObleRoClientConnectionDefinition definition = new ObleRoClientConnectionDefinition(hostOrIp ?? "");
            if (definition.HostNameType == UriHostNameType.Unknown || definition.HostNameType == UriHostNameType.Basic || definition.Port == 0 || definition.Port > 65535)
            {
                throw new FormatException("\"" + hostOrIp + "\" is not a gateway address.");
            }
            return definition;
        }

        public uint Port { get; private set; }

        /// <summary>
        /// Dns for a host name, IPv4 or IPv6 for an address.
        /// </summary>
        public UriHostNameType HostNameType
        {
            get { return Uri.CheckHostName(host); }
        }

        /// <summary>
        /// Whether the host name has been looked up (Address and Endpoint look it up).
        /// </summary>
        public bool DnsResolutionOccured { get; private set; }

        /// <summary>
        /// The IP address; a host name is looked up, and one that is not found gives
        /// IPAddress.None.
        /// </summary>
        public IPAddress Address
        {
            get
            {
                if (address == null && !IPAddress.TryParse(host, out address))
                {
                    try
                    {
                        address = Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                        DnsResolutionOccured = address != null;
                    }
                    catch (SocketException)
                    {
                    }
                }
                return address ?? IPAddress.None;
            }
        }

        /// <summary>
        /// The address and port to connect to; a host name that is not found stays a name.
        /// </summary>
        public TurboVUiEndPoint Endpoint
        {
            get
            {
                IPAddress ip = Address;
                return new TurboVUiEndPoint(ip.Equals(IPAddress.None) ? host : ip.ToString(), (int)Port);
            }
        }

        /// <summary>
        /// The address as it was given: "host:port" (as the layout keeps a gateway), or the host
        /// part alone when the port was given apart.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}
