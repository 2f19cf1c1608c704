/*
 * Records SignalR connection and subscription events: connection lifecycle, subscribe and
 * unsubscribe outcomes, keep-alives and notifications, most tagged by subscription type name. The
 * Set methods report absolute active counts.
 */
namespace DORSANEX.Core.Microservice.SignalR;

public interface ISignalRSubscriptionsMetrics
{
	void ConnectionOpened();

	void ConnectionClosed();

	void ConnectionTimedOut();

	void SubscribeRequested(string subscriptionTypeName);

	void SubscribeSucceeded(string subscriptionTypeName);

	void SubscribeFailed(string subscriptionTypeName);

	/// <summary>
	/// Requested and not-found take no type name, unlike unsubscribe success and failure.
	/// </summary>
	void UnsubscribeRequested();

	void UnsubscribeSucceeded(string subscriptionTypeName);

	void UnsubscribeNotFound();

	void UnsubscribeFailed(string subscriptionTypeName);

	void KeepAliveReceived();

	void NotificationSent(string subscriptionTypeName);

	void NotificationFailed(string subscriptionTypeName);

	void SetActiveGroups(long value);

	void SetActiveSubscriptions(long value);

	/// <summary>
	/// This overload sets the count for one subscription type; the other sets the overall count.
	/// </summary>
	void SetActiveSubscriptions(string subscriptionTypeName, long value);
}
