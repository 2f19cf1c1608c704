using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Dto;
using Message = DORSANEX.Messenger.Dto.Message;

namespace DORSANEX.Messenger.Core.Queue;

/// <summary>
/// Puts back into the queue the messages whose deliveries were still queued when the service
/// stopped, so they are sent after a restart.
/// </summary>
public class StartupQueuedMessageProcessor
{
    private readonly IInScopeExecutor<IReadRepository<MessageDelivery>> deliveryRepositoryExecutor;
    private readonly IInScopeExecutor<IReadRepository<Message>> messageRepositoryExecutor;
    private readonly IMessageQueue messageQueue;

    public StartupQueuedMessageProcessor(
        IInScopeExecutor<IReadRepository<MessageDelivery>> deliveryRepositoryExecutor,
        IInScopeExecutor<IReadRepository<Message>> messageRepositoryExecutor,
        IMessageQueue messageQueue)
    {
        this.deliveryRepositoryExecutor = deliveryRepositoryExecutor;
        this.messageRepositoryExecutor = messageRepositoryExecutor;
        this.messageQueue = messageQueue;
    }

    /// <summary>
    /// Oldest message first; each is queued once, however many of its deliveries wait.
    /// </summary>
    public async Task SendQueuedMessagesAsync(CancellationToken cancellationToken)
    {
        var messageIds = deliveryRepositoryExecutor.ExecuteRead(repository => repository.Get()
            .Where(x => x.DeliveryStatus == DeliveryStatus.Queued)
            .Select(x => x.MessageId)
            .Distinct()
            .OrderBy(x => x)
            .ToArray());

        foreach (var messageId in messageIds)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var message = messageRepositoryExecutor.ExecuteRead(repository => repository.Get(messageId));
            await messageQueue.EnqueueAsync(message);
        }
    }
}
