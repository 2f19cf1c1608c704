/*
 * Sends one message to each of its recipients in turn, through the transport each recipient names,
 * and collects one DeliveryResult per recipient. Failures become results instead of exceptions, so
 * one bad recipient does not stop the rest.
 */
using System.Diagnostics;
using DORSANEX.Messenger.Client.Models;

namespace DORSANEX.Messenger.Common;

public class TransportMessageTransmitter : IMessageTransmitter
{
    private readonly ITransportProviderFactory transportProviderFactory;

    public TransportMessageTransmitter(ITransportProviderFactory transportProviderFactory)
    {
        this.transportProviderFactory = transportProviderFactory;
    }

    public async Task<SendMessageResult> TransmitAsync(MessageWithAttachments msg)
    {
        // Each recipient is awaited before the next starts, so the results keep the recipients'
        // order. For example, three recipients where the second throws give Ok, Fail, Ok.
        var deliveryResults = new List<DeliveryResult>();
        foreach (var recipient in msg.Message.Recipients)
        {
            var res = await TransmitOneAsync(recipient, msg.Message, msg.Attachments);
            deliveryResults.Add(res);
        }

        return new SendMessageResult
        {
            DeliveryResults = deliveryResults.ToArray()
        };
    }

    public async Task<DeliveryResult> TransmitOneAsync(Recipient recipient, Message msg, Attachment[] attachments)
    {
        var sw = new Stopwatch();
        try
        {
            // If the transport lookup throws, the stopwatch has not started yet, so the failure
            // reports zero elapsed time.
            var transport = transportProviderFactory.GetTransport(messageTransportType: recipient.Transport);

            sw.Start();
            await transport.SendAsync(recipient: recipient,
                                      subject: msg.Subject,
                                      body: msg.Body,
                                      attachments: attachments,
                                      metadata: msg.Metadata,
                                      messageId: msg.Id);
            // Elapsed is read before the finally block stops the watch, so it measures only the
            // transport's SendAsync call.
            return DeliveryResult.Ok(recipient, DeliveryStatus.Delivered, sw.Elapsed);
        }
        catch (Exception ex)
        {
            // Every exception, of any type, becomes a failed DeliveryResult that carries it.
            return DeliveryResult.Fail(recipient, ex, sw.Elapsed);
        }
        finally
        {
            sw.Stop();
        }
    }
}
