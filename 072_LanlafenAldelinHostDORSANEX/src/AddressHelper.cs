using System.Net;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Addresses the DORSANEX servers use to reach this host (the event transport they send to).
    /// </summary>
    public static class AddressHelper
    {
        /// <summary>
        /// The host name a server at <paramref name="serverHostName"/> sends events to, from the host's own
        /// configured address. Null when no host address is configured. A loopback host address only reaches
        /// this host from a server on the same machine; a server elsewhere is given this machine's name.
        /// </summary>
        public static string GetHostNameForTransportFromServerToHost(string serverHostName, string hostAddress)
        {
            if (string.IsNullOrEmpty(hostAddress))
            {
                return null;
            }

            return IsLoopback(hostAddress) && !IsLoopback(serverHostName) ? Dns.GetHostName() : hostAddress;
        }

        private static bool IsLoopback(string hostName)
        {
            return string.Equals(hostName, "localhost", StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(hostName, out var address) && IPAddress.IsLoopback(address));
        }
    }
}
