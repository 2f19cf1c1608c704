/*
 * Consumes message ids from the queue and sends each one: it loads the stored message with its
 * attachments, gets a transmitter from the factory to transmit it, then saves the send result.
 * Each of these three steps runs through its own in-scope executor, and the worker keeps no state
 * beyond its injected dependencies. A failure on one message is logged and the loop moves on to
 * the next; cancellation or an error from the queue itself ends the loop.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Common;
using DORSANEX.Messenger.Core;
using DORSANEX.Messenger.Core.Infrastructure;
using DORSANEX.Messenger.Core.Queue;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Messenger.Api.BackgroundServices;

public class MessageSendWorker : BackgroundService
{
    private readonly IMessageQueue messageQueue;
    private readonly IInScopeExecutor<MessageTransmitterFactory> messageTransmitterFactoryExecutor;
    private readonly IInScopeExecutor<SendResultSaver> sendResultSaverInScopeExecutor;
    private readonly IInScopeExecutor<StoredMessageProvider> storedMessageProviderInScopeExecutor;
    private readonly ILogger<MessageSendWorker> logger;

    public MessageSendWorker(
        IMessageQueue messageQueue,
        IInScopeExecutor<MessageTransmitterFactory> messageTransmitterFactoryExecutor,
        IInScopeExecutor<SendResultSaver> sendResultSaverInScopeExecutor,
        IInScopeExecutor<StoredMessageProvider> storedMessageProviderInScopeExecutor,
        ILogger<MessageSendWorker> logger)
    {
        this.messageQueue = messageQueue;
        this.messageTransmitterFactoryExecutor = messageTransmitterFactoryExecutor;
        this.sendResultSaverInScopeExecutor = sendResultSaverInScopeExecutor;
        this.storedMessageProviderInScopeExecutor = storedMessageProviderInScopeExecutor;
        this.logger = logger;
    }

    /// <summary>
    /// The synchronous loop is started with Task.Run so that a blocking wait inside the queue
    /// enumeration does not hold up the caller of ExecuteAsync, which runs synchronously up to its
    /// first await.
    /// </summary>
    protected override Task ExecuteAsync(CancellationToken stoppingToken) {
        this.logger.LogInformation("Starting.");
        return Task.Run(() => this.ExecuteAsyncImplAsync(stoppingToken), stoppingToken);
    }

    private async Task ExecuteAsyncImplAsync(CancellationToken stoppingToken)
    {
        try
        {
            // Exceptions from the per-message steps are caught inside the loop. An exception from
            // the enumeration itself, other than cancellation, reaches the outer catch, which logs
            // it and ends consumption.
            foreach (var deliveryMessage in this.messageQueue.GetMessages(stoppingToken))
            {
                stoppingToken.ThrowIfCancellationRequested();
                this.logger.LogTrace("Processing message {id}", deliveryMessage.Id);
                try
                {
                    var msg = this.GetMessage(deliveryMessage.Id);
                    var result = await this.messageTransmitterFactoryExecutor.ExecuteReadAsync(async factory =>
                    {
                        IMessageTransmitter messageTransmitter = factory.Get();
                        return await messageTransmitter.TransmitAsync(msg);
                    });
                    // Reached only when transmission returned a result; a throw while loading or
                    // transmitting skips saving and goes to the catch below.
                    this.StoreResult(result);
                }
                catch (Exception e)
                {
                    this.logger.LogError(e, "Error processing message id={MessageId}.", deliveryMessage.Id);
                }
            }
        }
        catch (OperationCanceledException)
        {
            this.logger.LogInformation("Stopping.");
        }
        catch (Exception e)
        {
            this.logger.LogError(e, "Error consuming messages from queue.");
        }
    }

    private MessageWithAttachments GetMessage(long messageId)
    {
        return this.storedMessageProviderInScopeExecutor.ExecuteRead(x => x.GetQueuedDeliveriesForMessage(messageId));
    }
    
    private void StoreResult(SendMessageResult sendMessageResult)
    {
        this.sendResultSaverInScopeExecutor.Execute(x => x.SaveResult(sendMessageResult));
    }
}
