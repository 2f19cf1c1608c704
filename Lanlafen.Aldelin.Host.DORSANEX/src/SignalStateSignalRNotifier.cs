/*
 * Sends a signal's mapped state over SignalR to each connection subscribed to that signal. Each
 * connection holds at most one subscription, because Subscribe first removes the connection's old
 * ones. NotifyClients maps the state separately for each subscription, using that request's
 * department and equipment filter. The subscription list is guarded by locking on the list itself.
 */
using Microsoft.AspNetCore.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalStateSignalRNotifier
{
    private readonly ISignalsDataMapper signalsDataMapper;
    private readonly IHubContext<DorsanexHub> hubContext;

    public SignalStateSignalRNotifier(ISignalsDataMapper signalsDataMapper,
                                      IHubContext<DorsanexHub> hubContext)
    {
        this.signalsDataMapper = signalsDataMapper ?? throw new ArgumentNullException(nameof(signalsDataMapper));
        this.hubContext = hubContext ?? throw new ArgumentNullException(nameof(hubContext));
    }

    private class SignalStateSubscription
    {
        public SignalStateRequest Request { get; private set; }
        public string ConnectionId { get; private set; }
        public Guid SubscriptionId { get; private set; }

        public SignalStateSubscription(SignalStateRequest request, string connectionId)
        {
            this.SubscriptionId = Guid.NewGuid();
            this.Request = request;
            this.ConnectionId = connectionId;
        }
    }

    private readonly List<SignalStateSubscription> changeStateSubscriptions = [];

    /// <summary>
    /// The lock is held while mapping and sending, so Subscribe and Unsubscribe wait until every
    /// matching connection has been notified.
    /// </summary>
    public void NotifyClients(Signal signal)
    {
        lock (this.changeStateSubscriptions)
        {
            var subscriptions = this.changeStateSubscriptions.Where(s => s.Request.SignalId == signal.Id);
            foreach (SignalStateSubscription subscription in subscriptions)
            {
                SignalStateInfo signalState = this.signalsDataMapper.Map(signal, subscription.Request.Departments, subscription.Request.Equipments);
                DorsanexHub.InvokeFilterd(this.hubContext, "onSignalChangeState", subscription.ConnectionId, signalState);
            }
        }
    }

    /// <summary>
    /// Unsubscribe runs before the add, so re-subscribing a connection replaces its earlier
    /// request; the returned id is a new Guid each time.
    /// </summary>
    public Guid Subscribe(SignalStateRequest request, string connectionId)
    {
        var subscription = new SignalStateSubscription(request, connectionId);
        Unsubscribe(connectionId);
        lock (this.changeStateSubscriptions)
        {
            this.changeStateSubscriptions.Add(subscription);
        }
        return subscription.SubscriptionId;
    }

    public void Unsubscribe(string connectionId)
    {
        lock (this.changeStateSubscriptions)
        {
            // Runs backwards so that RemoveAt does not shift items that have not been checked yet.
            for (int i = this.changeStateSubscriptions.Count - 1; i >= 0; i--)
            {
                if (this.changeStateSubscriptions[i].ConnectionId == connectionId)
                {
                    this.changeStateSubscriptions.RemoveAt(i);
                }
            }
        }
    }
}
