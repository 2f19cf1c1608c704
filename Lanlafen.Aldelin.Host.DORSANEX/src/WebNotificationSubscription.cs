/*
 * Tells one SignalR client that a web notification has arrived, without passing on its content.
 * Subscribe hooks a callback into NotificationMessageSignalRNotifier that sends an empty
 * WebNotificationArrivedResponse for each notification, and Dispose removes that callback.
 */
using System.Reactive;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WebNotificationArrivedResponse 
{
    
}

/// <summary>
/// Every instance equals every other instance, and the hash comes from the type name, so all
/// instances share one hash as Equals requires.
/// </summary>
public class WebNotificationArrivedParams : SignalRSubscriptionParams
{
    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        return obj is WebNotificationArrivedParams;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return this.GetType().Name.GetHashCode();
    }
}

public sealed class WebNotificationSubscription : SignalRSubscription<ISignalRClient, WebNotificationArrivedParams>
{
    private readonly NotificationMessageSignalRNotifier signalRNotifier;
    private readonly ILogger<WebNotificationSubscription> logger;
    private IDisposable subscription;

    public WebNotificationSubscription(NotificationMessageSignalRNotifier signalRNotifier, ILogger<WebNotificationSubscription> logger, ISignalRClient client, WebNotificationArrivedParams request) : base(client, request)
    {
        this.signalRNotifier = signalRNotifier;
        this.logger = logger;
    }

    public override void Subscribe()
    {
        this.subscription = this.signalRNotifier.Subscribe((_) =>
        {
            try
            {
                this.Client.WebNotificationArrived(new WebNotificationArrivedResponse());
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error");
            }
        });
    }

    public override void Dispose()
    {
        this.subscription?.Dispose();
    }
}
