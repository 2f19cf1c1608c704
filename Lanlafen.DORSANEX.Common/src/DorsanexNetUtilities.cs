/*
 * Network helpers. One lists this host's non-loopback unicast addresses of one family on
 * interfaces that are up. The other picks the lowest port from 1000 to 10000 that no active TCP
 * connection, TCP listener or UDP listener uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Lanlafen.DORSANEX.Common;

public static class DorsanexNetUtilities
{
    private const ushort UDP_CLIENT_PORT_START_RANGE = 1000;
    private const ushort UDP_CLIENT_PORT_END_RANGE = 10000;

    public static UnicastIPAddressInformation[] GetLocalIpAddressByFamily(AddressFamily addressFamily)
    {
        var ipAddresses = new List<UnicastIPAddressInformation>();

        // Interfaces that are not up are skipped, so their addresses never appear in the result;
        // an empty array means nothing matched.
        foreach (var ni in NetworkInterface.GetAllNetworkInterfaces().Where(i => i.OperationalStatus == OperationalStatus.Up))
        {
            foreach (var localIPs in ni.GetIPProperties().UnicastAddresses)
            {
                if (localIPs.Address.AddressFamily == addressFamily && !IPAddress.IsLoopback(localIPs.Address))
                {
                    ipAddresses.Add(localIPs);
                }
            }
        }
        return ipAddresses.ToArray();
    }

    public static ushort GetFreePort()
    {
        var me = IPGlobalProperties.GetIPGlobalProperties();

        var n = me.GetActiveTcpConnections().Select(con => con.LocalEndPoint.Port).ToArray();
        var t = me.GetActiveTcpListeners().Select(tcp => tcp.Port).ToArray();
        var u = me.GetActiveUdpListeners().Select(udp => udp.Port).ToArray();

        // Scans upward and returns the first port found in none of the three snapshots. For
        // example, if 1000 and 1001 are TCP listeners, 1002 is returned. Port 10000 is included in
        // the scan.
        for (ushort i = UDP_CLIENT_PORT_START_RANGE; i <= UDP_CLIENT_PORT_END_RANGE; i++)
        {
            var inConnections = n.Contains(i);
            var inTcp = t.Contains(i);
            var inUdp = u.Contains(i);

            if (!inConnections && !inTcp && !inUdp)
            {
                return i;
            }
        }

        // Reached only when every port from 1000 through 10000 is in use.
        throw new ArgumentOutOfRangeException($"No free port in the range of {UDP_CLIENT_PORT_START_RANGE} to {UDP_CLIENT_PORT_END_RANGE}.");
    }
}
