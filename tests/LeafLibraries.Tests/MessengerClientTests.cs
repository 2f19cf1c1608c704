using System;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Client.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Xunit;

namespace LeafLibraries.Tests;

public class MessengerClientTests
{
    private static MessengerClient CreateClient(LoopbackServer server)
    {
        var services = new ServiceCollection();
        services.AddHttpClient("MessengerClient", c => c.BaseAddress = server.BaseAddress);
        return new MessengerClient(services.BuildServiceProvider().GetRequiredService<IHttpClientFactory>());
    }

    [Fact]
    public async Task SendAsync_posts_the_message_and_its_attachments_and_reads_the_result()
    {
        string path = null, messageJson = null, fileName = null, mediaType = null;
        byte[] fileData = null;
        await using var server = await LoopbackServer.StartAsync(async ctx =>
        {
            path = ctx.Request.Path;
            var form = await ctx.Request.ReadFormAsync();
            messageJson = form["message"];
            var file = form.Files.Single();
            (fileName, mediaType) = (file.FileName, file.ContentType);
            fileData = new byte[file.Length];
            await file.OpenReadStream().ReadExactlyAsync(fileData);
            await ctx.Response.WriteAsync("""{"DeliveryResults":[{"Recipient":{"Id":7,"Transport":2,"UserId":3,"Contact":"a@b.c"},"DeliveryStatus":2}]}""");
        });

        var result = await CreateClient(server).SendAsync(new MessageWithAttachments
        {
            Message = new Message
            {
                Subject = "Alarm",
                Body = "Spindle stopped",
                Source = "test",
                Recipients = [new Recipient { Transport = MessageTransportType.Email, UserId = 3, Contact = "a@b.c" }]
            },
            Attachments = [new Attachment { FileName = "report.txt", MediaType = "text/plain", Data = [1, 2, 3] }]
        });

        Assert.Equal("/api/send/message", path);
        var sent = JsonConvert.DeserializeObject<Message>(messageJson);
        Assert.Equal(("Alarm", "Spindle stopped", "a@b.c"), (sent.Subject, sent.Body, sent.Recipients.Single().Contact));
        Assert.Equal(("report.txt", "text/plain"), (fileName, mediaType));
        Assert.Equal(new byte[] { 1, 2, 3 }, fileData);

        var delivery = Assert.Single(result.DeliveryResults);
        Assert.Equal((DeliveryStatus.Queued, 7L), (delivery.DeliveryStatus, delivery.Recipient.Id));
    }

    [Fact]
    public async Task SendAsync_throws_when_the_service_refuses()
    {
        await using var server = await LoopbackServer.StartAsync(ctx =>
        {
            ctx.Response.StatusCode = StatusCodes.Status403Forbidden;
            return Task.CompletedTask;
        });

        var ex = await Assert.ThrowsAsync<Exception>(() => CreateClient(server).SendAsync(new MessageWithAttachments
        {
            Message = new Message { Subject = "s", Body = "b", Recipients = [] },
            Attachments = []
        }));
        Assert.Contains("403", ex.Message);
    }
}
