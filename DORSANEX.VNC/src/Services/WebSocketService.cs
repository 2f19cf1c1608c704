using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;

namespace DORSANEX.VNC.Services;

/// <summary>
/// Hands out one-shot connection tokens and relays bytes between a browser websocket and a TCP
/// socket to the screen server.
/// </summary>
public class WebSocketService
{
  private class WebSockExchaneInfo
  {
    public WebSocket WebSocket;
    public Socket Socket;
    public byte[] Buffer = new byte[4096];
  }

  public class WebSocketConnectionInfo
  {
    public DateTime Date { get; set; }
    public string Host { get; set; }
    public string Proxy { get; set; }
    public int Port { get; set; }
    public string Password { get; set; }
    public bool IsControl { get; set; }
  }

  private readonly CancellationTokenSource _cancellationTokenSource;
  /// <summary>
  /// Holds tokens until they are redeemed; tokens that are never redeemed are never removed.
  /// </summary>
  private readonly ConcurrentDictionary<Guid, WebSocketConnectionInfo> _connections = new ConcurrentDictionary<Guid, WebSocketConnectionInfo>();

  public WebSocketService(IApplicationLifetime applicationLifetime)
  {
    _cancellationTokenSource = new CancellationTokenSource();
    applicationLifetime.ApplicationStopping.Register(() => _cancellationTokenSource.Cancel());
  }

  public Guid CreateConnection(string host, int port, string password, bool isControl, string proxy)
  {
    var connectionInfo = new WebSocketConnectionInfo
    {
      Date = DateTime.Now,
      Host = host,
      Port = port,
      Password = password,
      IsControl = isControl,
      Proxy = proxy
    };
    var connectionId = Guid.NewGuid();
    _connections.AddOrUpdate(connectionId, connectionInfo, (guid, info) => connectionInfo);
    return connectionId;
  }

  public async Task BeginExchangeAsync(WebSocket webSocket, Guid connectionId)
  {
    // TryRemove makes each token single-use, even when it turns out to be expired.
    if (_connections.TryRemove(connectionId, out var connectionInfo))
    {
      // Tokens are valid for 20 seconds; e.g. created at 10:00:00, still usable at 10:00:19,
      // refused at 10:00:21.
      if (DateTime.Now - connectionInfo.Date > TimeSpan.FromSeconds(20))
      {
        await webSocket.CloseAsync(WebSocketCloseStatus.EndpointUnavailable, "Connection token expired", _cancellationTokenSource.Token);
        return;
      }

      var host = connectionInfo.Host;
      var port = connectionInfo.Port;
      var proxy = connectionInfo.Proxy;

      var remoteSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
      try
      {
        if (!string.IsNullOrEmpty(proxy))
        {
          // Proxy is "host:port" or "host/port"; extra segments after the port are ignored.
          var adr = proxy.Split('/', ':');
          remoteSock.Connect(adr[0], int.Parse(adr[1]));
          ProxyClient.Connect(remoteSock, host, port);
        }
        else remoteSock.Connect(host, port);
      }
      catch(Exception ex)
      {
        await webSocket.CloseAsync(WebSocketCloseStatus.EndpointUnavailable, ex.Message, _cancellationTokenSource.Token);
        return;
      }

      var exchange = new WebSockExchaneInfo
      {
        Socket = remoteSock,
        WebSocket = webSocket
      };
      // Socket-to-browser traffic runs through Callback chains while this method pumps
      // browser-to-socket traffic.
      remoteSock.BeginReceive(exchange.Buffer, 0, exchange.Buffer.Length, SocketFlags.None, Callback, exchange);

      var buffer = new byte[4096];
      WebSocketReceiveResult result;
      try
      {
        result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), _cancellationTokenSource.Token);
      }
      catch
      {
        remoteSock.Close();
        throw;
      }
      while (!result.CloseStatus.HasValue)
      {
        try
        {
          // Forwards each websocket frame's bytes as-is, including partial frames, with no message
          // boundaries.
          remoteSock.Send(buffer, 0, result.Count, SocketFlags.None);

          result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), _cancellationTokenSource.Token);
        }
        catch(Exception ex)
        {
          remoteSock.Close();
          await webSocket.CloseAsync(WebSocketCloseStatus.EndpointUnavailable, ex.Message, _cancellationTokenSource.Token);
          return;
        }
      }

      remoteSock.Close();
      if(!webSocket.CloseStatus.HasValue)
        await webSocket.CloseAsync(result.CloseStatus.Value, result.CloseStatusDescription, _cancellationTokenSource.Token);
      return;
    }

    await webSocket.CloseAsync(WebSocketCloseStatus.EndpointUnavailable, "Unknown connection Id", _cancellationTokenSource.Token);
  }

  /// <summary>
  /// Receives once, forwards it, and only re-arms the next receive after the send completes, so the
  /// shared buffer is never overwritten mid-send. Zero bytes means the remote closed, and is
  /// handled as an error.
  /// </summary>
  private void Callback(IAsyncResult ar)
  {
    var exchange = (WebSockExchaneInfo)ar.AsyncState;
    try
    {
      var receivedBytes = exchange.Socket.EndReceive(ar);
      if (receivedBytes > 0)
      {
        exchange.WebSocket.SendAsync(new ArraySegment<byte>(exchange.Buffer, 0, receivedBytes), System.Net.WebSockets.WebSocketMessageType.Binary, true, _cancellationTokenSource.Token)
          .ContinueWith(task =>
          {
            if (task.Status == TaskStatus.RanToCompletion)
            {
              if (!exchange.WebSocket.CloseStatus.HasValue)
              {
                exchange.Socket.BeginReceive(exchange.Buffer, 0, exchange.Buffer.Length, SocketFlags.None, Callback, exchange);
                return;
              }
            }

            exchange.Socket.Close();
            if (!exchange.WebSocket.CloseStatus.HasValue)
            {
              exchange.WebSocket.CloseAsync(WebSocketCloseStatus.EndpointUnavailable, "Remote server not available anymore", _cancellationTokenSource.Token);
            }
          });
      }
      else throw new SocketException(0);
    }
    catch (Exception ex)
    {
      if(!exchange.WebSocket.CloseStatus.HasValue)
        exchange.WebSocket.CloseAsync(WebSocketCloseStatus.EndpointUnavailable, ex.Message, _cancellationTokenSource.Token);
    }
  }
}
