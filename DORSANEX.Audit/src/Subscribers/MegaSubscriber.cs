/*
 * Handles events of any type by writing each event's string form to the console, then completing
 * at once.
 */
using DORSANEX.Core.EventHandling;

namespace DORSANEX.Audit.Subscribers;

public class MegaSubscriber<TEvent> : IEventSubscriber<TEvent>
{
    public Task HandleAsync(TEvent currentEvent, CancellationToken timeoutExpiredToken)
    {
        Console.WriteLine(currentEvent);
        return Task.CompletedTask;
    }
}
