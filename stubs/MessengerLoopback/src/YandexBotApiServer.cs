// Loopback stand-in for the Yandex messenger bot API, over HTTPS with a self-signed certificate:
// "POST /bot/v1/..." for self/update, messages/getUpdates, messages/sendText and messages/sendFile,
// with "Authorization: OAuth <token>"; "POST /_updates" hands the bot an incoming update.
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace MessengerLoopback;

public sealed class YandexBotApiServer : LoopbackServer
{
    private long messageId;

    public UpdateQueue Updates { get; } = new();

    public static async Task<YandexBotApiServer> StartAsync(int port = 0, X509Certificate2 certificate = null)
    {
        var server = new YandexBotApiServer();
        await server.StartAsync(port, https: true, certificate);
        return server;
    }

    protected override void MapControl(WebApplication application)
    {
        application.MapPost("/_updates", async (HttpRequest request) =>
            Results.Json(new { update_id = Updates.Add((JsonObject)await JsonNode.ParseAsync(request.Body)) }));
    }

    protected override async Task HandleAsync(HttpContext context, RecordedRequest request)
    {
        if (!request.Authorization.StartsWith("OAuth ") || request.Authorization.Length == "OAuth ".Length)
        {
            await Answer(context, 401, new JsonObject { ["ok"] = false, ["description"] = "Unauthorized" });
            return;
        }

        switch (request.Path.Trim('/'))
        {
            case "bot/v1/self/update":
                await Answer(context, 200, new JsonObject { ["ok"] = true });
                break;
            case "bot/v1/messages/getUpdates":
                var offset = long.Parse(request.Fields.GetValueOrDefault("offset") ?? "0");
                var limit = int.Parse(request.Fields.GetValueOrDefault("limit") ?? "100");
                var updates = await Updates.PollAsync(offset, TimeSpan.Zero, limit, context.RequestAborted);
                await Answer(context, 200, new JsonObject { ["ok"] = true, ["updates"] = updates });
                break;
            case "bot/v1/messages/sendText":
            case "bot/v1/messages/sendFile":
                await Answer(context, 200, new JsonObject { ["ok"] = true, ["message_id"] = Interlocked.Increment(ref messageId) });
                break;
            default:
                await Answer(context, 404, new JsonObject { ["ok"] = false, ["description"] = "Not found" });
                break;
        }
    }

    private static Task Answer(HttpContext context, int status, JsonObject body)
    {
        context.Response.StatusCode = status;
        return context.Response.WriteAsJsonAsync(body);
    }
}
