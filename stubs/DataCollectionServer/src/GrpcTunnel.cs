// Stands in for the data-collection server serving gRPC and REST on its one port: the host's Server row
// holds one port, and both its REST client (Lanlafen.Aldelin.Host.DORSANEX's DorsanexServerSettingsRestClient) and Lanlafen.DORSANEX.Grpc's channel
// manager call it. A connection that opens with the HTTP/2 preface (cleartext gRPC) is handed on as it is
// to Lanlafen.DORSANEX.Grpc's GrpcServer on its own port; any other connection goes on to the REST routes.
using System.Buffers;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Connections;

namespace DataCollectionServer;

public static class GrpcTunnel
{
    private static readonly byte[] Preface = Encoding.ASCII.GetBytes("PRI * HTTP/2.0\r\n\r\nSM\r\n\r\n");

    public static async Task HandleAsync(ConnectionContext connection, ConnectionDelegate next, int grpcPort)
    {
        var input = connection.Transport.Input;
        while (true)
        {
            var result = await input.ReadAsync();
            var buffer = result.Buffer;
            var length = (int) Math.Min(buffer.Length, Preface.Length);
            var startsAsPreface = buffer.Slice(0, length).ToArray().AsSpan().SequenceEqual(Preface.AsSpan(0, length));
            if (startsAsPreface && length < Preface.Length && !result.IsCompleted)
            {
                // Too few bytes to tell yet: wait for more.
                input.AdvanceTo(buffer.Start, buffer.End);
                continue;
            }

            // Nothing is consumed: the bytes read go on to whichever side takes the connection.
            input.AdvanceTo(buffer.Start);
            if (!startsAsPreface || length < Preface.Length)
            {
                await next(connection);
                return;
            }

            break;
        }

        using var grpc = new TcpClient();
        await grpc.ConnectAsync(IPAddress.Loopback, grpcPort);
        var stream = grpc.GetStream();
        try
        {
            await Task.WhenAny(input.CopyToAsync(stream, connection.ConnectionClosed),
                stream.CopyToAsync(connection.Transport.Output.AsStream(), connection.ConnectionClosed));
        }
        catch (Exception e) when (e is IOException or OperationCanceledException)
        {
            // Either side closed the connection.
        }
    }
}
