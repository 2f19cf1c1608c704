using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Xunit;
using Yandex.Messenger.Transport.Clients;
using Yandex.Messenger.Transport.Infrastructure;
using Yandex.Messenger.Transport.Models.Messenger;

namespace LeafLibraries.Tests;

public class YandexBotClientTests
{
    private static YandexBotClient CreateClient(LoopbackServer server) =>
        new(new HttpClient(server.Handler), new YandexBotClientOptions { Token = "bot-token", BaseAddress = server.BaseAddress });

    private static Task<LoopbackServer> RespondAsync(int status, string json, Action<HttpRequest, string> seen = null) =>
        LoopbackServer.StartAsync(async ctx =>
        {
            seen?.Invoke(ctx.Request, await new StreamReader(ctx.Request.Body).ReadToEndAsync());
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(json);
        }, https: true);

    [Fact]
    public async Task SendTextAsync_posts_the_text_with_the_token()
    {
        string path = null, auth = null, body = null;
        await using var server = await RespondAsync(200, """{"ok":true,"message_id":42}""", (r, b) =>
            (path, auth, body) = (r.Path, r.Headers.Authorization, b));

        var result = await CreateClient(server).SendTextAsync(new SendTextRequest { Login = "user@org", Text = "hello" });

        Assert.Equal(42, result.MessageId);
        Assert.Equal("/bot/v1/messages/sendText/", path);
        Assert.Equal("OAuth bot-token", auth);
        using var sent = JsonDocument.Parse(body);
        Assert.Equal("user@org", sent.RootElement.GetProperty("login").GetString());
        Assert.Equal("hello", sent.RootElement.GetProperty("text").GetString());
    }

    [Fact]
    public async Task GetUpdatesAsync_reads_sender_chat_images_and_the_clicked_button_payload()
    {
        await using var server = await RespondAsync(200, """
            {"ok":true,"updates":[{
              "from":{"id":"u1","login":"user@org","display_name":"User","robot":false},
              "chat":{"type":"private","id":"c1"},
              "text":"/start","timestamp":1700000000,"message_id":5,"update_id":9,
              "file":{"id":"f1","name":"a.pdf","size":10},
              "images":[{"file_id":"i1","width":10,"height":20,"size":100}],
              "bot_request":{"server_action":{"name":"get_attachments","payload":{"messageId":42}}}}]}
            """);

        var update = Assert.Single((await CreateClient(server).GetUpdatesAsync(new GetUpdatesRequest { Limit = 10 })).Updates);

        Assert.Equal(("user@org", "private", 9L), (update.From.Login, update.Chat.Type, update.UpdateId));
        Assert.Equal("a.pdf", update.File.Name);
        Assert.Equal("i1", Assert.Single(Assert.Single(update.Images)).FileId);
        Assert.Equal("get_attachments", update.BotRequest.ServerAction.Name);
        Assert.Equal(42, update.BotRequest.ServerAction.Payload.Value.GetProperty("messageId").GetInt64());
    }

    [Fact]
    public async Task Errors_from_the_api_raise_MessengerApiException_with_its_description()
    {
        await using (var server = await RespondAsync(403, """{"ok":false,"description":"Forbidden"}"""))
        {
            var ex = await Assert.ThrowsAsync<MessengerApiException>(() => CreateClient(server).SendTextAsync(new SendTextRequest { Login = "u", Text = "t" }));
            Assert.Equal((HttpStatusCode.Forbidden, "Forbidden"), (ex.StatusCode, ex.Description));
        }

        await using (var server = await RespondAsync(200, """{"ok":false,"description":"chat not found"}"""))
        {
            var ex = await Assert.ThrowsAsync<MessengerApiException>(() => CreateClient(server).SendTextAsync(new SendTextRequest { Login = "u", Text = "t" }));
            Assert.Equal("chat not found", ex.Description);
        }
    }
}
