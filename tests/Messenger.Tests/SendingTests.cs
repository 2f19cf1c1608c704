using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using DORSANEX.Messenger.Client.Models;
using MimeKit;
using Xunit;

namespace Messenger.Tests;

/// <summary>
/// Messages sent through the service's API to each transport, and what the outside servers got.
/// </summary>
public class SendingTests(MessengerService service) : IClassFixture<MessengerService>
{
    private static Attachment Report() => new() { FileName = "report.txt", MediaType = "text/plain", Data = Encoding.UTF8.GetBytes("shift report") };

    private static Message To(MessageTransportType transport, string contact, long userId = 0) => new()
    {
        Subject = "Spindle stopped",
        Body = "Machine 7 is idle",
        Source = "Tests",
        Metadata = "{}",
        Recipients = [new Recipient { Transport = transport, Contact = contact, UserId = userId }]
    };

    [Fact]
    public async Task Email_with_attachment_reaches_the_smtp_server_and_is_delivered()
    {
        await service.PostOptionsAsync("EmailerOptions", new
        {
            SmtpServerName = "127.0.0.1",
            Port = service.Smtp.Port,
            AuthenticationType = 1, // Anonimous
            SecureSocketOptions = 0, // None
            UserName = "messenger@dorsanex.test",
            DisplayName = "DORSANEX"
        });

        var result = await service.SendAsync(To(MessageTransportType.Email, "master@plant.test"), Report());

        var delivery = await service.DeliveredAsync(result.DeliveryResults.Single().Recipient.Id);
        Assert.Equal((int)DeliveryStatus.Delivered, delivery.GetProperty("deliveryStatus").GetInt32());
        var mail = Assert.Single(service.Smtp.Messages());
        Assert.Equal(("Spindle stopped", "master@plant.test", "messenger@dorsanex.test"),
            (mail.Subject, mail.To.Mailboxes.Single().Address, mail.From.Mailboxes.Single().Address));
        var attachment = Assert.Single(mail.Attachments.OfType<MimePart>());
        using var content = new MemoryStream();
        attachment.Content.DecodeTo(content);
        Assert.Equal(("report.txt", "shift report"), (attachment.FileName, Encoding.UTF8.GetString(content.ToArray())));
    }

    [Fact]
    public async Task Test_sms_goes_to_the_http_gateway_with_the_corrected_number()
    {
        await service.PostOptionsAsync("SmsOptions", new
        {
            CurrentProvider = 1, // Http
            HttpSettings = new
            {
                Url = new Uri(service.Sms.BaseAddress, "send").ToString(),
                HttpMethod = 1, // Get
                ToParameterName = "to",
                MessageParameterName = "text"
            }
        });

        var response = await service.PostAsync("api/send/testMessage",
            new { Transport = MessageTransportType.Sms, Contact = "89161234567", Subject = "Test", Body = "Hello" });
        response.EnsureSuccessStatusCode();

        var result = await response.Content.ReadFromJsonAsync<SendMessageResult>(MessengerService.Json);
        Assert.Equal(DeliveryStatus.Delivered, result.DeliveryResults.Single().DeliveryStatus);
        var sms = await MessengerService.RequestAsync(service.Sms, x => x.Path == "/send");
        Assert.Equal(("79161234567", "Test\r\nHello"), (sms.Fields["to"], sms.Fields["text"]));
    }

    [Fact]
    public async Task Sms_posted_to_the_http_gateway_carries_the_url_credentials()
    {
        await service.PostOptionsAsync("SmsOptions", new
        {
            CurrentProvider = 1, // Http
            HttpSettings = new
            {
                Url = new Uri(service.Sms.BaseAddress, "post").ToString(),
                HttpMethod = 2, // Post
                BodyContentType = 1, // FormUrlEncoded
                Authorization = 2, // UrlParams
                ToParameterName = "to",
                MessageParameterName = "text",
                UserParameterName = "login",
                PasswordParameterName = "psw",
                User = "plant",
                Password = new { Value = "p&ss=1" }
            }
        });

        var response = await service.PostAsync("api/send/testMessage",
            new { Transport = MessageTransportType.Sms, Contact = "89161234567", Subject = "Test", Body = "Hello" });
        response.EnsureSuccessStatusCode();

        var sms = await MessengerService.RequestAsync(service.Sms, x => x.Path == "/post");
        Assert.Equal(("79161234567", "plant", "p&ss=1"), (sms.Fields["to"], sms.Fields["login"], sms.Fields["psw"]));
    }

    [Fact]
    public async Task Telegram_message_offers_its_attachments_and_the_button_sends_them()
    {
        await service.PostOptionsAsync("TelegramBotOptions", new { BotName = "dorsanex_bot", BotToken = "123:telegram" });

        var result = await service.SendAsync(To(MessageTransportType.Telegram, "555"), Report());
        await service.DeliveredAsync(result.DeliveryResults.Single().Recipient.Id);

        var sent = await MessengerService.RequestAsync(service.Telegram, x => x.Path == "/bot123:telegram/sendMessage" && x.Fields["chat_id"] == "555");
        Assert.Equal("Spindle stopped\nMachine 7 is idle", sent.Fields["text"]);
        var messageId = JsonDocument.Parse(sent.Fields["reply_markup"]).RootElement
            .GetProperty("inline_keyboard")[0][0].GetProperty("callback_data").GetString();

        service.Telegram.Updates.Add(new System.Text.Json.Nodes.JsonObject
        {
            ["callback_query"] = new System.Text.Json.Nodes.JsonObject
            {
                ["id"] = "pressed-1",
                ["from"] = new System.Text.Json.Nodes.JsonObject { ["id"] = 555 },
                ["message"] = new System.Text.Json.Nodes.JsonObject { ["message_id"] = 1, ["chat"] = new System.Text.Json.Nodes.JsonObject { ["id"] = 555 } },
                ["data"] = messageId
            }
        });

        var document = await MessengerService.RequestAsync(service.Telegram, x => x.Path.EndsWith("/sendDocument"));
        Assert.Equal(("555", "report.txt", "shift report"),
            (document.Fields["chat_id"], document.Files["document"].FileName, Encoding.UTF8.GetString(document.Files["document"].Data)));
        await MessengerService.RequestAsync(service.Telegram, x => x.Path.EndsWith("/answerCallbackQuery") && x.Fields["callback_query_id"] == "pressed-1");

        // A chat that is not among the message's recipients gets no attachments.
        service.Telegram.Updates.Add(new System.Text.Json.Nodes.JsonObject
        {
            ["callback_query"] = new System.Text.Json.Nodes.JsonObject
            {
                ["id"] = "pressed-2",
                ["from"] = new System.Text.Json.Nodes.JsonObject { ["id"] = 556 },
                ["message"] = new System.Text.Json.Nodes.JsonObject { ["message_id"] = 2, ["chat"] = new System.Text.Json.Nodes.JsonObject { ["id"] = 556 } },
                ["data"] = messageId
            }
        });
        var refused = await MessengerService.RequestAsync(service.Telegram, x => x.Path.EndsWith("/sendMessage") && x.Fields["chat_id"] == "556");
        Assert.Equal("Вы не обнаружены в числе получателей данного вложения", refused.Fields["text"]);
        await MessengerService.RequestAsync(service.Telegram, x => x.Path.EndsWith("/answerCallbackQuery") && x.Fields["callback_query_id"] == "pressed-2");
        Assert.DoesNotContain(service.Telegram.Requests, x => x.Path.EndsWith("/sendDocument") && x.Fields["chat_id"] == "556");
    }

    [Fact]
    public async Task Yandex_message_offers_its_attachments_and_the_action_sends_them()
    {
        await service.PostOptionsAsync("YandexBotOptions", new { BotName = "dorsanex", BotToken = "yandex-token" });

        var result = await service.SendAsync(To(MessageTransportType.Yandex, "master@plant.test"), Report());
        var delivery = await service.DeliveredAsync(result.DeliveryResults.Single().Recipient.Id);
        Assert.True((int)DeliveryStatus.Delivered == delivery.GetProperty("deliveryStatus").GetInt32(), delivery.ToString());

        var sent = await MessengerService.RequestAsync(service.Yandex, x => x.Path == "/bot/v1/messages/sendText/");
        Assert.Equal(("OAuth yandex-token", "master@plant.test", "**Spindle stopped**\nMachine 7 is idle"),
            (sent.Authorization, sent.Fields["login"], sent.Fields["text"]));
        var buttons = sent.Fields["suggest_buttons"];
        Assert.Contains("\"name\":\"get_attachments\"", buttons);
        var messageId = delivery.GetProperty("messageId").GetInt64();
        Assert.Contains($"\"messageId\":{messageId}", buttons);

        // The listener polls with the options set above, over HTTP after its start.
        service.Yandex.Updates.Add(new JsonObject
        {
            ["from"] = new JsonObject { ["login"] = "master@plant.test" },
            ["chat"] = new JsonObject { ["type"] = "private" },
            ["bot_request"] = new JsonObject
            {
                ["server_action"] = new JsonObject { ["name"] = "get_attachments", ["payload"] = new JsonObject { ["messageId"] = messageId } }
            }
        });
        var file = await MessengerService.RequestAsync(service.Yandex, x => x.Path == "/bot/v1/messages/sendFile/");
        Assert.Equal(("OAuth yandex-token", "master@plant.test", "report.txt", "shift report"),
            (file.Authorization, file.Fields["login"], file.Files["document"].FileName, Encoding.UTF8.GetString(file.Files["document"].Data)));
    }

    [Fact]
    public async Task Unknown_transport_and_missing_recipients()
    {
        var unknown = await service.PostAsync("api/send/testMessage",
            new { Transport = MessageTransportType.Unknown, Contact = "nobody", Subject = "Test", Body = "Hello" });
        unknown.EnsureSuccessStatusCode();
        var failed = (await unknown.Content.ReadFromJsonAsync<SendMessageResult>(MessengerService.Json)).DeliveryResults.Single();
        Assert.Equal(DeliveryStatus.Error, failed.DeliveryStatus);
        Assert.Contains("no transport for Unknown", failed.Error);

        var none = await service.SendAsync(new Message { Subject = "Nobody", Body = "-", Source = "Tests", Metadata = "{}", Recipients = [] });
        Assert.Empty(none.DeliveryResults);
    }

    [Fact]
    public async Task Options_of_the_four_transports_are_kept()
    {
        await service.PostOptionsAsync("RunDORSANEXMessengerOptions", new { UseRunDORSANEXMessenger = false, RunDORSANEXMessengerUrl = "http://127.0.0.1:9" });
        await service.PostOptionsAsync("YandexBotOptions", new { BotName = "kept", BotToken = "yandex-token" });

        Assert.Equal("http://127.0.0.1:9", (await service.GetAsync<JsonElement>("api/RunDORSANEXMessengerOptions")).GetProperty("runDORSANEXMessengerUrl").GetString());
        Assert.Equal("kept", (await service.GetAsync<JsonElement>("api/YandexBotOptions")).GetProperty("botName").GetString());
        Assert.Equal(HttpStatusCode.OK, (await service.Client.GetAsync("api/SmsOptions")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await service.Client.GetAsync("api/EmailerOptions")).StatusCode);
    }
}
