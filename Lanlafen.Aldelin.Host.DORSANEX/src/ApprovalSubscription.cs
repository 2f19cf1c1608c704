/*
 * Forwards each action emitted by the approval notification service's observable to the SignalR
 * client as an ApprovalRequestChangedResponse holding the action type, request id and work center
 * id. Subscribe starts the forwarding and Dispose stops it. An exception thrown while pushing one
 * action is logged inside the observer, so it does not reach the observable.
 */
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class ApprovalSubscription(
    ApprovalNotificationService approvalNotificationService,
    ILogger<ApprovalSubscription> logger,
    ISignalRClient client,
    ApprovalRequestChangedParams request)
    : SignalRSubscription<ISignalRClient, ApprovalRequestChangedParams>(client, request)
{
    private IDisposable subscription;

    /// <inheritdoc />
    public override void Subscribe()
    {
        subscription = approvalNotificationService.Observable.Subscribe(action =>
        {
            try
            {
                Client.ApprovalRequestChanged(new ApprovalRequestChangedResponse()
                {
                    ActionType = action.Action,
                    Id = action.Request.Id,
                    WorkCenterId = action.Request.WorkCenterId,
                });
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error");
            }
        });
    }

    /// <inheritdoc />
    public override void Dispose()
    {
        // The null check covers Dispose being called before Subscribe has stored a subscription.
        subscription?.Dispose();
    }
}
