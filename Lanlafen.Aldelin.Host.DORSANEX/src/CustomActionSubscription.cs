/*
 * Relays each completed custom action from the custom action service to the SignalR client,
 * wrapping the event's data object unchanged in a CustomActionCompletedResponse. The parameter
 * type carries no data, so every instance is equal and hashes to 1. Subscribe attaches the handler
 * to OnCustomActionCompleted, and Dispose detaches that same method.
 */
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CustomActionCompletedResponse
{
    public required object Data { get; set; }
}

public class CustomActionCompletedParams : SignalRSubscriptionParams
{
    public override bool Equals(object obj)
    {
        return obj is CustomActionCompletedParams;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return 1;
    }
}

public sealed class CustomActionSubscription(
    ICustomActionService customActionService,
    ISignalRClient client,
    CustomActionCompletedParams request) : SignalRSubscription<ISignalRClient, CustomActionCompletedParams>(client, request)
{
    public override void Subscribe()
    {
        customActionService.OnCustomActionCompleted += HandleCustomActionCompleted;
    }

    public override void Dispose()
    {
        customActionService.OnCustomActionCompleted -= HandleCustomActionCompleted;
    }

    private void HandleCustomActionCompleted(object data)
    {
        Client.CustomActionCompleted(new CustomActionCompletedResponse()
        {
            Data = data
        });
    }
}
