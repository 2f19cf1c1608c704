using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Microservice.Authorization;
using DORSANEX.Core.Options;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Common.Options;
using DORSANEX.Messenger.Common.Sms;
using DORSANEX.Messenger.Core;
using DORSANEX.Messenger.Core.ApiClients;
using DORSANEX.Messenger.Core.Storage;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Messenger.Tests;

/// <summary>
/// Web notifications, grids and statistics, and the Telegram bot's registration link and commands.
/// </summary>
public class ServiceTests(MessengerService service) : IClassFixture<MessengerService>
{
    private static Message Notice(long userId, string body) => new()
    {
        Subject = "Notice",
        Body = body,
        Source = "Tests",
        Metadata = "{\"ticket\":1}",
        Recipients = [new Recipient { Transport = MessageTransportType.Web, Contact = userId.ToString(), UserId = userId }]
    };

    private async Task<long[]> NotificationIdsAsync(long userId)
    {
        var response = await service.PostAsync("api/WebNotification/grid", new { }, userId);
        response.EnsureSuccessStatusCode();
        var grid = await response.Content.ReadFromJsonAsync<JsonElement>();
        return grid.GetProperty("data").EnumerateArray().Select(x => x.GetProperty("id").GetInt64()).ToArray();
    }

    [Fact]
    public async Task Web_notifications_of_a_user_are_counted_read_and_deleted()
    {
        const long user = 42;
        foreach (var body in new[] { "first", "second", "third" })
            await service.DeliveredAsync((await service.SendAsync(Notice(user, body))).DeliveryResults.Single().Recipient.Id);

        var ids = await NotificationIdsAsync(user);
        Assert.Equal(3, ids.Length);
        Assert.Equal(3, await service.GetAsync<int>("api/WebNotification/count", user));
        var first = await service.GetAsync<JsonElement>($"api/WebNotification/{ids[0]}/get", user);
        Assert.Equal(("first", false), (first.GetProperty("body").GetString(), first.GetProperty("viewed").GetBoolean()));

        // Another user's notification, and a request without a user, are refused.
        Assert.False((await service.Client.SendAsync(new HttpRequestMessage(System.Net.Http.HttpMethod.Get, $"api/WebNotification/{ids[0]}/get") { Headers = { { "UserId", "43" } } })).IsSuccessStatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await service.Client.GetAsync("api/WebNotification/count")).StatusCode);

        (await service.PostAsync("api/WebNotification/markAsRead", new[] { ids[0], ids[1] }, user)).EnsureSuccessStatusCode();
        Assert.Equal(1, await service.GetAsync<int>("api/WebNotification/count", user));

        (await service.PostAsync($"api/WebNotification/{ids[0]}/delete", new { }, user)).EnsureSuccessStatusCode();
        (await service.PostAsync("api/WebNotification/bulkDelete", new[] { ids[1] }, 43)).EnsureSuccessStatusCode();
        Assert.Equal(ids[1..], await NotificationIdsAsync(user));
        (await service.PostAsync("api/WebNotification/bulkDelete", new[] { ids[1] }, user)).EnsureSuccessStatusCode();
        Assert.Equal([ids[2]], await NotificationIdsAsync(user));
        (await service.PostAsync("api/WebNotification/deleteAll", new { }, user)).EnsureSuccessStatusCode();
        Assert.Empty(await NotificationIdsAsync(user));
    }

    [Fact]
    public async Task Message_delivery_and_attachment_grids_and_statistics()
    {
        var before = await service.GetAsync<JsonElement>("api/Statistics");
        var result = await service.SendAsync(Notice(7, "with a file"),
            new Attachment { FileName = "plan.csv", MediaType = "text/csv", Data = Encoding.UTF8.GetBytes("a;b\n1;2") });
        var delivery = await service.DeliveredAsync(result.DeliveryResults.Single().Recipient.Id);
        var messageId = delivery.GetProperty("messageId").GetInt64();

        var messages = await (await service.PostAsync("api/Message/Grid", new { })).Content.ReadFromJsonAsync<JsonElement>();
        Assert.Contains(messages.GetProperty("data").EnumerateArray(), x => x.GetProperty("id").GetInt64() == messageId && x.GetProperty("body").GetString() == "with a file");

        var deliveries = await (await service.PostAsync($"api/MessageDelivery/Grid?messageId={messageId}", new { })).Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal(((int)MessageTransportType.Web, "7"), (deliveries.GetProperty("data")[0].GetProperty("transport").GetInt32(), deliveries.GetProperty("data")[0].GetProperty("contact").GetString()));

        var attachments = await (await service.PostAsync($"api/MessageAttachment/Grid?messageId={messageId}", new { })).Content.ReadFromJsonAsync<JsonElement>();
        var attachment = attachments.GetProperty("data").EnumerateArray().Single();
        Assert.Equal(("plan.csv", 7L), (attachment.GetProperty("fileName").GetString(), attachment.GetProperty("size").GetInt64()));
        var file = await service.Client.GetAsync($"api/MessageAttachment/File/{attachment.GetProperty("id").GetInt64()}");
        Assert.Equal(("text/csv", "a;b\n1;2"), (file.Content.Headers.ContentType!.MediaType, await file.Content.ReadAsStringAsync()));

        var after = await service.GetAsync<JsonElement>("api/Statistics");
        Assert.Equal(before.GetProperty("delivered").GetInt32() + 1, after.GetProperty("delivered").GetInt32());
    }

    [Fact]
    public async Task Send_results_are_stored_past_one_whose_delivery_is_not_stored()
    {
        var recipient = (await service.SendAsync(Notice(8, "timed"))).DeliveryResults.Single().Recipient;
        await service.DeliveredAsync(recipient.Id);

        // Saved as the send worker saves a message's results, the first for no stored delivery.
        service.Services.GetRequiredService<IInScopeExecutor<SendResultSaver>>().Execute(x => x.SaveResult(new SendMessageResult
        {
            DeliveryResults = [DeliveryResult.Ok(new Recipient { Id = long.MaxValue }, DeliveryStatus.Delivered, TimeSpan.FromSeconds(1)),
                DeliveryResult.Ok(recipient, DeliveryStatus.Delivered, TimeSpan.FromSeconds(2))]
        }));

        var delivery = await service.GetAsync<JsonElement>($"api/MessageDelivery/Get/{recipient.Id}");
        Assert.Equal("00:00:02", delivery.GetProperty("sendDuration").GetString());
    }

    [Fact]
    public async Task Telegram_registration_link_and_start_command()
    {
        await service.PostOptionsAsync("TelegramBotOptions", new { BotName = "dorsanex_bot", BotToken = "123:telegram" });
        Assert.Equal("https://t.me/dorsanex_bot?start=deep-1", await service.Client.GetStringAsync("api/TelegramUserRegistration/GetBotUrl/deep-1"));

        service.Host.IssueToken("deep-1");

        // The first start binds the account; the token is then used up.
        Assert.Equal("Ваша учетная запись Telegram добавлена в контакты вашей учетной записи DORSANEX", await StartAsync(1));
        Assert.Equal("Ссылка устарела, попробуйте еще раз.", await StartAsync(2));
        Assert.Equal([777L], service.Host.TelegramUserIds.ToArray());

        async Task<string> StartAsync(int answers)
        {
            service.Telegram.Updates.Add(new JsonObject
            {
                ["message"] = new JsonObject
                {
                    ["message_id"] = 10 + answers,
                    ["from"] = new JsonObject { ["id"] = 777 },
                    ["chat"] = new JsonObject { ["id"] = 777 },
                    ["text"] = "/start deep-1"
                }
            });
            var sent = await MessengerService.EventuallyAsync(() =>
            {
                var texts = service.Telegram.Requests.Where(x => x.Path.EndsWith("/sendMessage") && x.Fields["chat_id"] == "777").Select(x => x.Fields["text"]).ToArray();
                return Task.FromResult((texts.Length == answers, texts));
            });
            return sent[^1];
        }
    }
}

/// <summary>
/// A message stored with queued deliveries before the service starts is sent once it has started.
/// </summary>
public class StartupTests
{
    private sealed class StoreQueuedMessage(IInScopeExecutor<MessageSaver> saver, IApplicationOptionsService<SmsOptions> smsOptions, Uri gateway) : IHostedService
    {
        public Task StartAsync(CancellationToken cancellationToken)
        {
            smsOptions.Update(new SmsOptions
            {
                CurrentProvider = SmsProviderType.Http,
                HttpSettings = new HttpOptions
                {
                    Url = new Uri(gateway, "queued").ToString(),
                    HttpMethod = DORSANEX.Messenger.Common.Options.HttpMethod.Post,
                    BodyContentType = BodyContentType.FormUrlEncoded,
                    ToParameterName = "to",
                    MessageParameterName = "text"
                }
            });
            saver.ExecuteRead(x => x.Save(new MessageWithAttachments
            {
                Message = new Message
                {
                    Subject = "Left over",
                    Body = "from before the restart",
                    Source = "Tests",
                    Metadata = "{}",
                    Recipients = [new Recipient { Transport = MessageTransportType.Sms, Contact = "+79160000001" }]
                },
                Attachments = []
            }));
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }

    [Fact]
    public async Task Queued_message_stored_before_start_is_sent()
    {
        var gateway = await MessengerLoopback.SmsGatewayServer.StartAsync();
        await using var _ = gateway;
        var service = new MessengerService(services => services.Insert(0, ServiceDescriptor.Singleton<IHostedService>(x =>
            new StoreQueuedMessage(x.GetRequiredService<IInScopeExecutor<MessageSaver>>(),
                x.GetRequiredService<IApplicationOptionsService<SmsOptions>>(), gateway.BaseAddress))));
        await service.InitializeAsync();
        try
        {
            var sms = await MessengerService.RequestAsync(gateway, x => x.Path == "/queued");
            Assert.Equal(("79160000001", "Left over\r\nfrom before the restart"), (sms.Fields["to"], sms.Fields["text"]));
        }
        finally
        {
            await service.DisposeAsync();
        }
    }
}

/// <summary>
/// The host's session held by the messenger has expired: the host answers 401, and the call is
/// repeated with the cookies of a new sign-in.
/// </summary>
public class HostSessionTests
{
    private sealed class ExpiredFirst(IGatewayCookiesProvider signIn) : IGatewayCookiesProvider
    {
        private bool expired = true;

        public Task<string[]> GetCookiesAsync(CancellationToken cancellationToken = default) =>
            expired ? Task.FromResult(new[] { "DORSANEX.Session=expired" }) : signIn.GetCookiesAsync(cancellationToken);

        public Task ResetCookiesAsync(CancellationToken cancellationToken = default)
        {
            expired = false;
            return signIn.ResetCookiesAsync(cancellationToken);
        }
    }

    [Fact]
    public async Task Host_call_after_the_session_expired_is_repeated_with_new_cookies()
    {
        var service = new MessengerService(services => services.AddSingleton<IGatewayCookiesProvider>(x =>
            new ExpiredFirst(ActivatorUtilities.CreateInstance<GatewayCookiesProvider>(x))));
        await service.InitializeAsync();
        try
        {
            service.Host.IssueToken("deep-2");
            Assert.True(await service.Services.GetRequiredService<HostApi>().ApproveTokenAsync("deep-2", 778, CancellationToken.None));
            Assert.Contains(778L, service.Host.TelegramUserIds);
        }
        finally
        {
            await service.DisposeAsync();
        }
    }
}
