/*
 * Forwards every pipeline message, of any type, to the event source and returns its task.
 */
using DORSANEX.Core.Pipeline.Messages;
using System.Threading.Tasks;

namespace DORSANEX.Adapter.Core.EventSourcing;

public class PublishMessage(EventSource eventSource) : IMessageHandler<object>
{
    public Task HandleAsync(object message)
    {
        return eventSource.HandleAsync(message);
    }
}
