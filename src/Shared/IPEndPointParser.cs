using System.Net;

namespace Shared
{
    public static class IPEndPointParser
    {
        /// <summary>
        /// Reads "address" or "address:port"; without a port the default one is taken. The end
        /// point is set only when the text is valid.
        /// </summary>
        public static bool TryParse(string text, int defaultPort, ref IPEndPoint endpoint)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            string address = text.Trim();
            int port = defaultPort;
            int colon = address.LastIndexOf(':');
            if (colon >= 0 && address.IndexOf(':') == colon)
            {
                if (!int.TryParse(address.Substring(colon + 1), out port) || port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
                {
                    return false;
                }
                address = address.Substring(0, colon);
            }
            IPAddress ip;
            if (!IPAddress.TryParse(address, out ip))
            {
                return false;
            }
            endpoint = new IPEndPoint(ip, port);
            return true;
        }
    }
}
