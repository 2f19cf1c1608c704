/*
 * A base hub that passes subscribe and unsubscribe requests to the connection manager, counts each
 * step in metrics, and drops connections whose clients stop sending keep-alives. The last
 * keep-alive time is stored in the connection's Context.Items. OnConnectedAsync seeds it and
 * registers a heartbeat callback, derived hubs refresh it through UpdateKeepAlive, and OnHeartbeat
 * aborts the connection once the elapsed time exceeds KeepAliveTimeout. On disconnect, all of the
 * connection's subscriptions are released.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Connections.Features;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Core.Microservice.SignalR;

public abstract class SignalRHubBase<TClient> : Hub<TClient> where TClient : class
{
    private const string UnknownSubscriptionTypeName = "Unknown";
    /// <summary>
    /// A private object key cannot clash with any other entry in Context.Items.
    /// </summary>
    private static readonly object KeepAliveTimestampKey = new();
    protected readonly ISignalRConnectionManager<TClient> connectionManager;
    protected readonly ISignalRSubscriptionsMetrics metrics;
    private readonly ILogger logger;
    private readonly SignalRSubscriptionOptions options;
    private readonly TimeProvider timeProvider;

    protected SignalRHubBase(ISignalRConnectionManager<TClient> connectionManager,
        ILogger logger,
        ISignalRSubscriptionsMetrics metrics,
        IOptions<SignalRSubscriptionOptions>? options = null,
        TimeProvider? timeProvider = null)
    {
        this.connectionManager = connectionManager;
        this.logger = logger;
        this.metrics = metrics;
        // Without options, the timeout falls back to the default of 120 seconds.
        this.options = options?.Value ?? new SignalRSubscriptionOptions();
        // A substitute TimeProvider can control both the timestamps and the elapsed-time check.
        this.timeProvider = timeProvider ?? TimeProvider.System;
    }

    /// <summary>
    /// Records the request, then success or failure around registration. A failure is still
    /// rethrown to the caller.
    /// </summary>
    protected async Task<Guid> Subscribe<TParams, TSubscription>(TParams request) 
        where TParams : SignalRSubscriptionParams
        where TSubscription : SignalRSubscription<TClient, TParams>
    {
        var subscriptionTypeName = GetSubscriptionTypeName<TSubscription>();
        metrics.SubscribeRequested(subscriptionTypeName);
        try
        {
            var subscriptionId = await connectionManager.RegisterSubscriptionAsync<TParams, TSubscription>(request, Context.ConnectionId, Groups, Clients).ConfigureAwait(false);
            metrics.SubscribeSucceeded(subscriptionTypeName);
            return subscriptionId;
        }
        catch
        {
            metrics.SubscribeFailed(subscriptionTypeName);
            throw;
        }
    }

    /// <summary>
    /// Only this method and OnConnectedAsync write the timestamp. If a derived hub never calls it,
    /// the connection is aborted once the timeout passes after connecting.
    /// </summary>
    protected void UpdateKeepAlive()
    {
        Context.Items[KeepAliveTimestampKey] = timeProvider.GetTimestamp();
        metrics.KeepAliveReceived();
    }
    
    public async Task Unsubscribe(Guid subscriptionId)
    {
        metrics.UnsubscribeRequested();
        await connectionManager.UnregisterSubscriptionAsync(Context.ConnectionId, subscriptionId, Groups).ConfigureAwait(false);
    }

    public override async Task OnConnectedAsync()
    {
        Context.Items[KeepAliveTimestampKey] = timeProvider.GetTimestamp();
        metrics.ConnectionOpened();
        // If the transport offers no heartbeat feature, no timeout checks run for this connection.
        // The context is passed as the callback state.
        Context.Features.Get<IConnectionHeartbeatFeature>()?.OnHeartbeat(OnHeartbeat, Context);
        logger.LogInformation("Client connected: {ConnectionId} RemoteIpAddress:{RemoteIpAddress}.", Context.ConnectionId, Context.GetHttpContext()?.Connection.RemoteIpAddress);
        await base.OnConnectedAsync().ConfigureAwait(false);
    }

    public override async Task OnDisconnectedAsync(Exception exception)
    {
        try
        {
            await connectionManager.UnregisterClientAsync(Context.ConnectionId, Groups).ConfigureAwait(false);
        }
        finally
        {
            metrics.ConnectionClosed();
            await base.OnDisconnectedAsync(exception).ConfigureAwait(false);
        }
    }

    private void OnHeartbeat(object state)
    {
        var context = (HubCallerContext)state;
        if (context.ConnectionAborted.IsCancellationRequested)
        {
            return;
        }
        // Returns early when the timestamp is missing (already timed out), not a long, or still
        // within the timeout. For example, with a 120 s timeout, 121 s since the last keep-alive
        // leads to an abort.
        if (!context.Items.TryGetValue(KeepAliveTimestampKey, out var timestamp)
            || timestamp is not long lastKeepAliveTimestamp
            || timeProvider.GetElapsedTime(lastKeepAliveTimestamp) <= options.KeepAliveTimeout)
        {
            return;
        }
        logger.LogInformation("Disconnect client by timeout: {ConnectionId}.", context.ConnectionId);
        metrics.ConnectionTimedOut();
        // Removing the key makes later heartbeats return early, so a single timeout is counted
        // only once.
        context.Items.Remove(KeepAliveTimestampKey);
        context.Abort();
    }

    private static string GetSubscriptionTypeName<TSubscription>()
    {
        var subscriptionTypeName = typeof(TSubscription).Name;
        return string.IsNullOrWhiteSpace(subscriptionTypeName) ? UnknownSubscriptionTypeName : subscriptionTypeName;
    }
}
