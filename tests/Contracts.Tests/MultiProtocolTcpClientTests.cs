using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.DorsanexClient;
using Xunit;

namespace Contracts.Tests;

public class MultiProtocolTcpClientTests
{
    private static MultiProtocolTcpClient StartOnFreePort(Action<byte[]> receiveCallback)
    {
        for (var attempt = 0; ; attempt++)
        {
            var probe = new TcpListener(IPAddress.Any, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            try
            {
                return new MultiProtocolTcpClient(port, receiveCallback);
            }
            catch (SocketException) when (attempt < 10)
            {
            }
        }
    }

    [Fact]
    public async Task KeepsAcceptingAfterAClientResetsItsConnection()
    {
        var received = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
        using var listener = StartOnFreePort(bytes => {
            if (bytes.Length == 3)
                received.TrySetResult(bytes);
        });
        listener.Listen();

        var dropped = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        await dropped.ConnectAsync(IPAddress.Loopback, listener.Port);
        await dropped.SendAsync(new byte[] { 1, 2 });
        // Closing at once resets the connection while the listener reads it.
        dropped.Close(0);

        using (var client = new TcpClient())
        {
            await client.ConnectAsync(IPAddress.Loopback, listener.Port);
            await client.GetStream().WriteAsync(new byte[] { 3, 4, 5 });
        }

        Assert.Equal(new byte[] { 3, 4, 5 }, await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }
}
