using System;
using System.Net.Sockets;
using System.Text;

namespace DORSANEX.VNC.Services;

public static class ProxyClient
{
  /// <summary>
  /// Frames a request to the relay: 4-byte host length, UTF-8 host, 4-byte port, all in machine
  /// byte order. The reply is a 4-byte error length; zero or below means success, otherwise that
  /// many UTF-8 bytes follow and are thrown as the message.
  /// </summary>
  public static void Connect(Socket socket, string host, int port)
  {
    var buff = Encoding.UTF8.GetBytes(host);
    socket.Send(BitConverter.GetBytes(buff.Length));
    socket.Send(buff);
    socket.Send(BitConverter.GetBytes(port));
    buff = new byte[4];
    // A single Receive may return fewer than 4 bytes, which is treated as a failure, not retried.
    var received = socket.Receive(buff);
    if (received < 4)
      throw new Exception($"HELLO: Invalid response size {received}");
    var errorSize = BitConverter.ToInt32(buff, 0);
    if (errorSize <= 0)
      return;
    buff = new byte[errorSize];
    var totalReceived = 0;
    // Loops because Receive can return a partial chunk of the error text.
    while (totalReceived < errorSize)
      totalReceived += socket.Receive(buff, totalReceived, errorSize - totalReceived, SocketFlags.None);
    throw new Exception(Encoding.UTF8.GetString(buff));
  }
}
