/*
 * Listens for TCP connections on one port for each IP family found on an up network interface,
 * using the IPv4 and IPv6 wildcard addresses. Each accepted connection is read until the peer
 * closes it, and the whole payload goes to the callback. The constructor binds and starts the
 * listeners, Listen begins accepting, and Close or Dispose stops them, which ends the accept
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.IO;

namespace Lanlafen.DORSANEX.DorsanexClient
{
  public class MultiProtocolTcpClient : IDisposable
  {
    private readonly List<TcpListener> listeners;
    Action<byte[]> receiveCallback;
    
    public int Port { get; }

    public void Close()
    {
      foreach (var tcpListener in listeners)
        tcpListener.Stop();
    }
    
    public void Dispose()
    {
      foreach (var tcpListener in listeners)
        tcpListener.Stop();
    }
    
    public void Listen()
    {
      foreach (var tcpListener in listeners)
        tcpListener.BeginAcceptTcpClient(AcceptCallback, tcpListener);
    }

    private void AcceptCallback(IAsyncResult asyncResult)
    {
      var tcpListener = (TcpListener)asyncResult.AsyncState;
      // A stopped listener has no bound socket, so returning here without re-arming is what ends
      // accepting after Close.
      if (tcpListener.Server == null || !tcpListener.Server.IsBound)
        return;

      var acceptIssued = false;
      try
      {
        byte[] bytes;
        using (var client = tcpListener.EndAcceptTcpClient(asyncResult))
        using (NetworkStream ns = client.GetStream())
        {
          byte[] buffer = new byte[16384];
          using (MemoryStream ms = new MemoryStream())
          {
            int read;
            // Read returns 0 only when the peer shuts down its side, so one payload is everything
            // sent on the connection.
            while ((read = ns.Read(buffer, 0, buffer.Length)) > 0)
              ms.Write(buffer, 0, read);
            bytes = ms.ToArray();
          }
        }
        // Accept is re-armed before the callback runs. acceptIssued keeps the catch block from
        // arming it a second time if the callback throws.
        tcpListener.BeginAcceptTcpClient(AcceptCallback, tcpListener);
        acceptIssued = true;
        receiveCallback?.Invoke(bytes);
      }
      catch
      {
        if (!acceptIssued && tcpListener.Server != null && tcpListener.Server.IsBound)
        {
          try
          {
            tcpListener.BeginAcceptTcpClient(AcceptCallback, tcpListener);
          }
          catch
          {
          }
        }
        return;
      }
    }

    private AddressFamily[] GetAvailableAddressFamilies()
    {
      var addressFamilies = 
        NetworkInterface.GetAllNetworkInterfaces()
          .Where(i => i.OperationalStatus == OperationalStatus.Up)
          .SelectMany(i => i.GetIPProperties().UnicastAddresses)
          .Select(addr => addr.Address.AddressFamily)
          .Where(f => f==AddressFamily.InterNetwork || f == AddressFamily.InterNetworkV6)
          .Distinct()
          .ToArray();
      
      return addressFamilies;
    }
    
    public MultiProtocolTcpClient(int port, Action<byte[]> receiveCallback)
    {
      listeners = new List<TcpListener>();
      Port = port;
      this.receiveCallback = receiveCallback;
      var families = GetAvailableAddressFamilies();

      
      // If any family's listener fails to start, all listeners started so far are stopped and the
      // exception is rethrown, so GetFreeTcpPort moves on to the next port. With no qualifying
      // interface, the list stays empty and the constructor succeeds.
      foreach (var family in families)
      {
        try
        {
          var tcpListener = new TcpListener(family switch
          {
            AddressFamily.InterNetwork => IPAddress.Any,
            AddressFamily.InterNetworkV6 => IPAddress.IPv6Any,
            _ => throw new NotSupportedException()
          }, port);
            tcpListener.Start();
          listeners.Add(tcpListener);
        }
        catch(System.Exception)
        {
          Close();
          Dispose();  
          throw;
        }
      }      
    }
  }
}
