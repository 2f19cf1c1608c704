// Loopback stand-in for the Telegram Bot API: "POST /bot{token}/{method}" for sendMessage,
// sendDocument, answerCallbackQuery and getUpdates (long polling); "POST /_updates" hands the bot an
// incoming update (a JSON object such as {"message":{...}}).
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace MessengerLoopback;

public sealed class TelegramBotApiServer : LoopbackServer
{
    private static readonly TimeSpan MaxPoll = TimeSpan.FromSeconds(30);
    private long messageId;

    public UpdateQueue Updates { get; } = new();

    public static async Task<TelegramBotApiServer> StartAsync(int port = 0)
    {
        var server = new TelegramBotApiServer();
        await server.StartAsync(port, https: false);
        return server;
    }

    protected override void MapControl(WebApplication application)
    {
        application.MapPost("/_updates", async (HttpRequest request) =>
            Results.Json(new { update_id = Updates.Add((JsonObject)await JsonNode.ParseAsync(request.Body)) }));
    }

    protected override async Task HandleAsync(HttpContext context, RecordedRequest request)
    {
        var segments = request.Path.Trim('/').Split('/');
        if (segments.Length != 2 || !segments[0].StartsWith("bot") || segments[0].Length == 3)
        {
            await Answer(context, 404, new JsonObject { ["ok"] = false, ["error_code"] = 404, ["description"] = "Not Found" });
            return;
        }

        JsonNode result;
        switch (segments[1])
        {
            case "sendMessage":
            case "sendDocument":
                result = new JsonObject
                {
                    ["message_id"] = Interlocked.Increment(ref messageId),
                    ["chat"] = new JsonObject { ["id"] = long.Parse(request.Fields["chat_id"]) },
                    ["text"] = request.Fields.GetValueOrDefault("text")
                };
                break;
            case "answerCallbackQuery":
                result = true;
                break;
            case "getUpdates":
                var offset = long.Parse(request.Fields.GetValueOrDefault("offset") ?? "0");
                var timeout = TimeSpan.FromSeconds(int.Parse(request.Fields.GetValueOrDefault("timeout") ?? "0"));
                result = await Updates.PollAsync(offset, timeout < MaxPoll ? timeout : MaxPoll, 100, context.RequestAborted);
                break;
            default:
                await Answer(context, 400, new JsonObject { ["ok"] = false, ["error_code"] = 400, ["description"] = $"Bad Request: method {segments[1]} is not served here" });
                return;
        }

        await Answer(context, 200, new JsonObject { ["ok"] = true, ["result"] = result });
    }

    private static Task Answer(HttpContext context, int status, JsonObject body)
    {
        context.Response.StatusCode = status;
        return context.Response.WriteAsJsonAsync(body);
    }
}
