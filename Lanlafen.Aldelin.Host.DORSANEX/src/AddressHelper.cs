using System;
using System.Net;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Addresses by which a DORSANEX server reaches this host (its event transport target).
    /// </summary>
    public static class AddressHelper
    {
        /// <summary>
        /// The host name the server at <paramref name="serverHostName"/> uses to reach this host: the configured
        /// <paramref name="defaultHostAddress"/>; a loopback address only serves a server on this machine. Null when
        /// the server has no way to reach this host.
        /// </summary>
        public static string GetHostNameForTransportFromServerToHost(string serverHostName, string defaultHostAddress)
        {
            var serverIsLocal = IsLocal(serverHostName);
            if (string.IsNullOrEmpty(defaultHostAddress))
            {
                return serverIsLocal ? IPAddress.Loopback.ToString() : null;
            }

            if (IsLocal(defaultHostAddress) && !serverIsLocal)
            {
                return null;
            }

            return defaultHostAddress;
        }

        private static bool IsLocal(string hostName)
        {
            if (string.IsNullOrEmpty(hostName)
                || string.Equals(hostName, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(hostName, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return IPAddress.TryParse(hostName, out var address) && IPAddress.IsLoopback(address);
        }
    }
}
