/*
 * Holds messages in an unbounded thread-safe queue. EnqueueAsync adds synchronously and returns an
 * already finished task.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Core.Queue;

public class MessageQueue: IMessageQueue
{
    private readonly BlockingCollection<Message> queue = new();

    public Task EnqueueAsync(Message dto)
    {
        this.queue.Add(dto);
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Чтение сообщений из очереди
    /// </summary>
    public IEnumerable<Message> GetMessages(CancellationToken cancellationToken)
    {
        // Each message goes to one consumer and is removed. The enumeration waits while the queue
        // is empty, until the token is cancelled.
        return queue.GetConsumingEnumerable(cancellationToken);
    }
}
