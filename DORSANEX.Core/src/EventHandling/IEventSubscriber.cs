namespace DORSANEX.Core.EventHandling;

/// <summary>
/// Untyped base of every event subscriber, so subscribers of mixed event types can be found and held together.
/// </summary>
public interface IEventSubscriber
{
}

public interface IEventSubscriber<TEvent> : IEventSubscriber
{
    /// <summary>
    /// The token is cancelled when the per-subscriber timeout expires.
    /// </summary>
    Task HandleAsync(TEvent currentEvent, CancellationToken timeoutExpiredToken);
}
