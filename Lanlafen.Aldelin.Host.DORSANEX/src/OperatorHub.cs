/*
 * SignalR hub that binds each connection to an operator server keyed by connection id and drops
 * connections that stop sending KeepAlive. OnConnectedAsync stamps the time in Context.Items,
 * registers a heartbeat callback and, when the SID on the HTTP context resolves to a user,
 * registers the operator. KeepAlive refreshes the stamp, and OnHeartbeat aborts the connection
 * once the stamp is older than keepAliveInterval. Hub methods forward to the OperatorServer for
 * the connection, and OnDisconnectedAsync unregisters it.
 */
using Microsoft.AspNetCore.Connections.Features;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OperatorHub : Hub<IOperatorClient>
{
    private readonly OperatorServerContainer operatorServerContainer;
    private readonly IUserStore userStore;
    private readonly ILogger logger;
    private readonly ISystemSessionExecutor systemSessionExecutor;

    // Удаляем подключения транспортный уровень которых не обновлялся этот интервал
    private readonly TimeSpan keepAliveInterval = TimeSpan.FromSeconds(30);

    public OperatorHub(
        OperatorServerContainer operatorServerContainer,
        IUserStore userStore,
        ILogger<OperatorHub> logger,
        ISystemSessionExecutor systemSessionExecutor)
    {
        this.operatorServerContainer = operatorServerContainer;
        this.userStore = userStore;
        this.logger = logger;
        this.systemSessionExecutor = systemSessionExecutor;
    }

    public Task<object> GetOperatorInfo() => Server.GetOperatorInfo();

    public Task SetupSubscriptions() => Server.SetupSubscriptions();

    public Task SubscribeToTickets()
    {
        Server.SubscribeToTickets();
        return Task.CompletedTask;
    }

    public Task KeepAlive()
    {
        // Uses the same key as on connect; each call restarts the timeout window.
        Context.Items[Context.ConnectionId] = DateTime.Now;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Looked up on every call, so hub methods expect OnConnectedAsync to have registered this
    /// connection id.
    /// </summary>
    private OperatorServer Server => operatorServerContainer[Context.ConnectionId];

    public override Task OnConnectedAsync()
    {
        Context.Items[Context.ConnectionId] = DateTime.Now;
        // The context is passed as callback state, so OnHeartbeat reads the same Items entry.
        Context.Features.Get<IConnectionHeartbeatFeature>().OnHeartbeat(OnHeartbeat, Context);
        logger.LogInformation(
            $"Client connected: {Context.ConnectionId} RemoteIpAddress:{Context.GetHttpContext().Connection.RemoteIpAddress}.");

        var sid = Context.GetHttpContext()?.GetUserSID();
        // Lookup runs inside the system session executor; a missing SID or failed lookup yields
        // null, and the connection stays open without a registered operator.
        var userInfo = systemSessionExecutor.Execute(() =>
            sid != null && userStore.TryGetUserInfoBySid(sid, out var tmpUserInfo, false)
                ? tmpUserInfo
                : null);
        if (userInfo is null)
            return base.OnConnectedAsync();

        operatorServerContainer.RegisterOperator(Clients.Caller, Context.ConnectionId, userInfo.SID);

        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception exception)
    {
        logger.LogInformation(
            $"Client disconnected: {Context.ConnectionId} RemoteIpAddress:{Context.GetHttpContext().Connection.RemoteIpAddress}.");
        operatorServerContainer.UnregisterOperator(Context.ConnectionId);
        return base.OnDisconnectedAsync(exception);
    }

    private void OnHeartbeat(object state)
    {
        var connection = (HubCallerContext)state;
        // Skips connections already closing.
        if (connection.ConnectionAborted.IsCancellationRequested)
            return;

        var lastSeen = connection.Items[connection.ConnectionId] as DateTime?;
        // A missing stamp gives a null difference, so the comparison is false and nothing is
        // aborted; e.g. a stamp 31 s old exceeds the 30 s interval and aborts.
        if (DateTime.Now - lastSeen > keepAliveInterval)
        {
            logger.LogInformation("Disconnect client by timeout: " + connection.ConnectionId + ".");
            // With the stamp removed, a later heartbeat before teardown finds null and does not
            // abort again.
            connection.Items.Remove(connection.ConnectionId);
            connection.Abort();
        }
    }
}
