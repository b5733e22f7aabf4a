// Stand-in for the radio gateway's client library (the gateway is a host that is not here): the
// address of a gateway.
namespace TurboVUi
{
    /// <summary>
    /// A gateway's host name or IP address and port.
    /// </summary>
    public class TurboVUiEndPoint
    {
        public TurboVUiEndPoint(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// "host:port", or a host alone on the default port; throws on a text that names no host
        /// or port.
        /// </summary>
        public static TurboVUiEndPoint Parse(string text)
        {
            return ObleRoClientConnectionDefinition.Parse(text).Endpoint;
        }

        public bool IsEqualTo(TurboVUiEndPoint other)
        {
            return other != null && string.Equals(other.Host, Host, System.StringComparison.OrdinalIgnoreCase) && other.Port == Port;
        }

        public override string ToString()
        {
            return Host + ":" + Port;
        }
    }
}
