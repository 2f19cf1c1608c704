/*
 * Listens for UDP datagrams on a single port, with one UdpClient per IP family (IPv4 or IPv6)
 * found on interfaces that are up and not loopback. The constructor either binds every socket or
 * releases all of them. GetFreeUdpPortClient scans ports until a bind succeeds, Listen starts one
 * receive loop per socket, and the bytes of every datagram go to a single callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Lanlafen.DORSANEX.Contracts
{
  public class MultiProtocolUdpClient : IDisposable
  {
    private List<UdpClient> udpClients;
    private Action<byte[]> receiveCallback;

    public int Port { get; }
    
    /// <summary>
    /// Tries ports from minPortRange up to but excluding maxPortRange, so the defaults test 1000
    /// through 9999. A failed bind is swallowed and the next port is tried, and if none succeeds an
    /// InvalidOperationException is thrown. With no eligible address family, the first port
    /// succeeds with no sockets.
    /// </summary>
    public static MultiProtocolUdpClient GetFreeUdpPortClient(Action<byte[]> receiveCallback, int minPortRange = 1000, int maxPortRange = 10000)
    {
      MultiProtocolUdpClient result = null;
      for (var port = minPortRange; port < maxPortRange; port++)
      {
        try
        {
          result = new MultiProtocolUdpClient(port, receiveCallback);
        }
        catch
        {
        }

        if (result != null)
        {
          break;
        }
      }
      if (result == null)
      {
        throw new InvalidOperationException();
      }
      return result;
    }

    public void Close()
    {
      foreach (var client in udpClients)
      {
        client.Close();
      }
    }

    public void Dispose()
    {
      foreach (var client in udpClients)
      {
        client.Dispose();
      }
    }

    public void Listen()
    {
      foreach (var client in udpClients)
      {
        client.BeginReceive(ReceiveCallback, client);
      }
    }

    private void ReceiveCallback(IAsyncResult asyncResult)
    {
      // Each receive was started with its own client as the state object, which is how this
      // recovers the socket that completed.
      var client = (UdpClient)asyncResult.AsyncState;
      if (client.Client == null)
      {
        return;
      }

      try
      {
        var endPoint = (IPEndPoint)null;
        var receiveBytes = client.EndReceive(asyncResult, ref endPoint);
        // Re-arms the receive before calling the callback, so a throwing callback does not stop
        // the loop. If EndReceive throws, this socket stops receiving. The sender endpoint is
        // discarded.
        client.BeginReceive(ReceiveCallback, client);
        
        if (receiveCallback != null)
        {
          receiveCallback(receiveBytes);
        }
      }
      catch
      {
      }
    }

    private AddressFamily[] GetAvailableAddressFamilies()
    {
      return NetworkInterface.GetAllNetworkInterfaces()
        .Where(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
        .SelectMany(i => i.GetIPProperties().UnicastAddresses)
        .Select(addr => addr.Address.AddressFamily)
        .Where(f => f == AddressFamily.InterNetwork || f == AddressFamily.InterNetworkV6)
        .Distinct()
        .ToArray();
    }

    /// <summary>
    /// If any family fails to bind, the sockets already bound are closed and disposed and the error
    /// is rethrown. For example, if IPv4 binds on 1000 but IPv6 fails, IPv4 is released and the
    /// scan moves on to 1001.
    /// </summary>
    public MultiProtocolUdpClient(int port, Action<byte[]> receiveCallback)
    {
      Port = port;
      udpClients = new List<UdpClient>();
      this.receiveCallback = receiveCallback;

      var addressFamilies = GetAvailableAddressFamilies();
      foreach (var addressFamily in addressFamilies)
      {
        try
        {
          udpClients.Add(new UdpClient(port, addressFamily));
        }
        catch (Exception)
        {
          Close();
          Dispose();

          throw;
        }
      }
    }
  }
}
