using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Core.Queue;

/// <summary>
/// Stored messages waiting to be sent; MessageSendWorker consumes them.
/// </summary>
public interface IMessageQueue
{
    Task EnqueueAsync(Message dto);

    /// <summary>
    /// Yields each queued message once, waiting for new ones until cancelled.
    /// </summary>
    IEnumerable<Message> GetMessages(CancellationToken cancellationToken);
}
