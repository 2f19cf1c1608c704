namespace DORSANEX.Core.EventHandling;

public interface IEventSubscriber<TEvent> : IEventSubscriber
{
    /// <summary>
    /// The token is cancelled when the per-subscriber timeout expires.
    /// </summary>
    Task HandleAsync(TEvent currentEvent, CancellationToken timeoutExpiredToken);
}
