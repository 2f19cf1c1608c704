/*
 * Lets a SignalR connection subscribe to signal, signal-handler and dashboard notifications, and
 * join or leave groups named after client methods. Each subscribe call runs inside
 * sessionExecutor.Execute. It first stores the owning service's unsubscribe callback in the static
 * filter table under the client method name, then subscribes with the caller's connection id.
 * UnsubscribeFromMethod and OnDisconnectedAsync run those callbacks and drop them, so the services
 * stop sending to a connection that has left. The static Invoke helpers let code holding an
 * IHubContext push to a group or to chosen connections.
 */
using DORSANEX.Audit.Common;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexHub : Hub
{
    /// <summary>
    /// Maps a client method name to the connections subscribed under it, and each connection to the
    /// callback that unsubscribes that connection id from the owning service. It is static because
    /// SignalR creates a hub instance per call, while registrations must outlive that instance;
    /// every access goes through lock (filter).
    /// </summary>
    private static Dictionary<string, Dictionary<string, Action<string>>> filter = new();

    private readonly DashboardSignalRService dashboardSignalRService;
    private readonly IDeviceDataService deviceDataService;
    private readonly ISystemSessionExecutor sessionExecutor;
    private readonly SignalService signalService;
    private readonly SignalHandlerService signalHandlerService;

    public DorsanexHub(ISystemSessionExecutor sessionExecutor, DashboardSignalRService dashboardSignalRService,
        SignalService signalService, SignalHandlerService signalHandlerService, IDeviceDataService deviceDataService)
    {
        this.sessionExecutor = sessionExecutor;
        this.signalService = signalService ?? throw new ArgumentNullException(nameof(signalService));
        this.signalHandlerService = signalHandlerService ?? throw new ArgumentNullException(nameof(signalHandlerService));
        this.deviceDataService = deviceDataService ?? throw new ArgumentNullException(nameof(deviceDataService));
        this.dashboardSignalRService = dashboardSignalRService ?? throw new ArgumentNullException(nameof(dashboardSignalRService));
    }

    public void SignalHandlerTaskSubscribe(long handlerId)
    {
        sessionExecutor.Execute(() =>
        {
            AddFilter("onSignalHandlerTaskStatusChanged", this.signalHandlerService.Unsubscribe);
            this.signalHandlerService.Subscribe(handlerId, this.Context.ConnectionId);
        });
    }

    public Guid SignalStateSubscribe(SignalStateRequest request)
    {
        return sessionExecutor.Execute(() =>
        {
            AddFilter("onSignalChangeState", this.signalService.StateSignalRNotifier.Unsubscribe);
            return this.signalService.StateSignalRNotifier.Subscribe(request, this.Context.ConnectionId);
        });
    }

    public Guid SignalFireSubscribe(long signalId)
    {
        return this.sessionExecutor.Execute(() =>
        {
            AddFilter("onSignalFire", this.signalService.FireSignalRNotifier.Unsubscribe);
            return this.signalService.FireSignalRNotifier.Subscribe(signalId, this.Context.ConnectionId);
        });
    }


    public Guid SubscribeOnDashboardActions(string clientId, long equipmentId, DashboardSubscriptionTypes subscriptions,
        int? number, long? indicatorId)
    {
        return this.sessionExecutor.Execute(() =>
        {
            AddFilter("onActionForDashboard", this.dashboardSignalRService.UnsubscribeByConnectionId);
            // A null number falls back to the equipment's default channel from deviceDataService,
            // so a client may leave the channel out.
            return this.dashboardSignalRService.Subscribe(clientId, equipmentId, 
                this.Context.ConnectionId, subscriptions, 
                number ?? this.deviceDataService.GetDefaultChannel(equipmentId), indicatorId);
        });
    }

    /// <summary>
    /// Removes only the dashboard subscription for clientId on this connection; the filter entry
    /// stays, so a later disconnect still calls UnsubscribeByConnectionId.
    /// </summary>
    public void UnsubscribeOnDashboardActions(string clientId)
    {
        this.sessionExecutor.Execute(() =>
        {
            this.dashboardSignalRService.Unsubscribe(clientId, this.Context.ConnectionId);
        });
    }

    /// <summary>
    /// Broadcasts to the group named after the method, which holds only connections that called
    /// SubscribeOnMethod with that same name; the send is started but not awaited.
    /// </summary>
    public static void Invoke(IHubContext<DorsanexHub> context, string method, params dynamic[] value)
    {
        context.Clients?.Group(method)?.SendAsync(method, value);
    }

    public static void InvokeFilterd(IHubContext<DorsanexHub> context, string method, IReadOnlyList<string> clients, params dynamic[] value)
    {
        context.Clients.Clients(clients).SendAsync(method, value);
    }

    public static void InvokeFilterd(IHubContext<DorsanexHub> context, string method, string client, params dynamic[] value)
    {
        context.Clients.Client(client).SendAsync(method, value);
    }

    /// <summary>
    /// Creates the inner map for forMethod on first use. A later call for the same method and
    /// connection replaces the earlier callback, so one callback is kept per pair.
    /// </summary>
    private void AddFilter(string forMethod, Action<string> onDisconected)
    {
        lock (filter)
        {
            Dictionary<string, Action<string>> value;
            if (filter.ContainsKey(forMethod))
            {
                value = filter[forMethod];
            }
            else
            {
                value = new Dictionary<string, Action<string>>();
                filter.Add(forMethod, value);
            }

            if (value.ContainsKey(this.Context.ConnectionId))
            {
                value[this.Context.ConnectionId] = onDisconected;
            }
            else
            {
                value.Add(this.Context.ConnectionId, onDisconected);
            }
        }
    }

    /// <summary>
    /// Runs the stored unsubscribe callback for this connection when one exists; an unknown method
    /// or connection does nothing. The entry is then removed from the dictionary.
    /// </summary>
    private void RemoveFilter(string forMethod)
    {
        lock (filter)
        {
            Dictionary<string, Action<string>> value;
            if (filter.ContainsKey(forMethod))
            {
                value = filter[forMethod];
            }
            else
            {
                return;
            }

            if (value.ContainsKey(this.Context.ConnectionId))
            {
                value[this.Context.ConnectionId].Invoke(this.Context.ConnectionId);
                value.Remove(this.Context.ConnectionId);
            }
        }
    }

    public async Task SubscribeOnMethod(string methodName)
    {
        await this.Groups.AddToGroupAsync(this.Context.ConnectionId, methodName);
    }

    public async Task UnsubscribeFromMethod(string methodName)
    {
        // The service callback runs before the group is left, so both the service subscription and
        // the group broadcasts stop for this connection.
        RemoveFilter(methodName);
        await this.Groups.RemoveFromGroupAsync(this.Context.ConnectionId, methodName);
    }

    public override async Task OnDisconnectedAsync(Exception exception)
    {
        lock (filter)
        {
            // The matching method names are collected first, and RemoveFilter then runs and drops
            // each callback; RemoveFilter takes lock (filter) again, which works because C# locks
            // are reentrant on the same thread.
            foreach (var key in filter.Where(f => f.Value.ContainsKey(this.Context.ConnectionId))
                         .Select(f => f.Key).ToArray())
            {
                RemoveFilter(key);
            }
        }

        await base.OnDisconnectedAsync(exception);
    }
}
