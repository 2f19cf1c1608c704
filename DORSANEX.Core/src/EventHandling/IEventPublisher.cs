/*
 * Publishes any event object without returning a task, so callers don't await delivery.
 */
namespace DORSANEX.Core.EventHandling;

public interface IEventPublisher
{
    void PublishEvent(object currentEvent);
}
