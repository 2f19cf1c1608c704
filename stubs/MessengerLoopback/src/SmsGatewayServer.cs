// Loopback stand-in for an SMS HTTP gateway: takes a message by GET (query) or POST (form or JSON)
// on any path and answers 200; "GET /_requests" shows what it took.
using Microsoft.AspNetCore.Http;

namespace MessengerLoopback;

public sealed class SmsGatewayServer : LoopbackServer
{
    public static async Task<SmsGatewayServer> StartAsync(int port = 0)
    {
        var server = new SmsGatewayServer();
        await server.StartAsync(port, https: false);
        return server;
    }

    protected override Task HandleAsync(HttpContext context, RecordedRequest request)
    {
        return context.Response.WriteAsync("OK");
    }
}
