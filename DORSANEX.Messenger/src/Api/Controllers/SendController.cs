/*
 * Accepts messages to send over HTTP, hands them to the message dispatcher and returns its
 * SendMessageResult. The message endpoint reads a multipart form with a JSON model field and takes
 * any uploaded files as attachments. The testMessage endpoint builds a single-recipient message
 * from a JSON body, then polls the stored delivery for up to about five seconds to report its
 * final status.
 */
using System.Diagnostics;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Messenger.Client;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Common;
using DORSANEX.Messenger.Data;
using DORSANEX.Messenger.Dto;
using Microsoft.AspNetCore.Mvc;
using Message = DORSANEX.Messenger.Client.Models.Message;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
[Demand(MessengerPermissions.EditSettings)]
public class SendController : ControllerBase {
    private readonly IMessageDispatcher messageDispatcher;

    public SendController(IMessageDispatcher messageDispatcher) {
        this.messageDispatcher = messageDispatcher;
    }

    [HttpPost("message")]
    public async Task<SendMessageResult> Message() {
        var message = Newtonsoft.Json.JsonConvert.DeserializeObject<Message>(Request.Form[DORSANEX.Messenger.Client.Constants.ModelFieldName]);
        // Each uploaded file is read fully into a byte array sized from its length; Task.WhenAll
        // returns the attachments in the same order as the form files.
        var attachments = await Task.WhenAll(Request.Form.Files.Select(async x => {
            var data = new byte[x.Length];
            await x.OpenReadStream().ReadExactlyAsync(data);

            return new Attachment {
                FileName = x.FileName,
                MediaType = x.ContentType,
                Data = data,
            };
        }).ToArray());
        
        var messageWithAttachments = new MessageWithAttachments { Message = message, Attachments = attachments };
        var sendMessageResult = await this.messageDispatcher.DispatchAsync(messageWithAttachments);

        return sendMessageResult;
    }

    [HttpPost("testMessage")]
    public async Task<SendMessageResult> TestMessage([FromBody] SendTestMessageDto dto, [FromServices]IInScopeExecutor<IReadRepository<MessageDelivery>> executor) {
        // If Contact does not parse as a number, UserId stays 0.
        long.TryParse(dto.Contact, out var userId);
        var messageWithAttachments = new MessageWithAttachments {
            Message = new Message {
                Recipients = [new Recipient { Contact = dto.Contact, Transport = dto.Transport, UserId = userId}],
                Body = dto.Body,
                Subject = dto.Subject,
                Source = "TestMessage",
                Metadata = string.Empty
            },
            Attachments = [],
        };

        var result = await messageDispatcher.DispatchAsync(messageWithAttachments);
        // Every 500 ms the delivery for the first entry of DeliveryResults is loaded, and a lookup
        // that throws counts as not found yet. The loop stops on Delivered or Error, copying the
        // status and error into the result, or once more than 5 seconds have passed, leaving the
        // dispatcher's status as it was.
        await Task.Run(async () => {
            var sw = Stopwatch.GetTimestamp();
            while (true)
            {
                await Task.Delay(500);
                var msg = executor.ExecuteRead(x => {
                    try
                    {
                        return x.Get(result.DeliveryResults[0].Recipient.Id);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                });
                if (msg is {DeliveryStatus: DeliveryStatus.Delivered} or {DeliveryStatus: DeliveryStatus.Error})
                {
                    result.DeliveryResults[0].DeliveryStatus = msg.DeliveryStatus;
                    result.DeliveryResults[0].Error = msg.DeliveryError;
                    break;
                }

                if (Stopwatch.GetElapsedTime(sw) > TimeSpan.FromSeconds(5))
                    break;
            }
        });
        
        return result;
    }
}
