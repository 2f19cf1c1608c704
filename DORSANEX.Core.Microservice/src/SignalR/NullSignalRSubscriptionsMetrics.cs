/*
 * A metrics sink that does nothing: every method ignores its arguments and returns at once, so hub
 * and manager code can report metrics without checks. AddSignalRSubscriptions registers it with
 * TryAddSingleton, so it is used only when no other ISignalRSubscriptionsMetrics was registered
 * before that call.
 */
namespace DORSANEX.Core.Microservice.SignalR;

internal sealed class NullSignalRSubscriptionsMetrics : ISignalRSubscriptionsMetrics
{
    public void ConnectionOpened()
    {
    }

    public void ConnectionClosed()
    {
    }

    public void ConnectionTimedOut()
    {
    }

    public void SubscribeRequested(string subscriptionTypeName)
    {
    }

    public void SubscribeSucceeded(string subscriptionTypeName)
    {
    }

    public void SubscribeFailed(string subscriptionTypeName)
    {
    }

    public void UnsubscribeRequested()
    {
    }

    public void UnsubscribeSucceeded(string subscriptionTypeName)
    {
    }

    public void UnsubscribeNotFound()
    {
    }

    public void UnsubscribeFailed(string subscriptionTypeName)
    {
    }

    public void KeepAliveReceived()
    {
    }

    public void NotificationSent(string subscriptionTypeName)
    {
    }

    public void NotificationFailed(string subscriptionTypeName)
    {
    }

    public void SetActiveGroups(long value)
    {
    }

    public void SetActiveSubscriptions(long value)
    {
    }

    public void SetActiveSubscriptions(string subscriptionTypeName, long value)
    {
    }
}
