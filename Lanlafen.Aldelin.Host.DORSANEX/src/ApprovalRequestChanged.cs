/*
 * Defines the message sent to SignalR clients when an approval request changes, and a parameter
 * type with no data whose instances all compare equal and hash to 1.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ApprovalRequestChangedResponse
{
    public ApprovalRequestAction.ActionType ActionType{ get; set; }
    public long Id{ get; set; }
    public required long WorkCenterId { get; set; }
}

public class ApprovalRequestChangedParams : SignalRSubscriptionParams
{
    public override bool Equals(object obj)
    {
        return obj is ApprovalRequestChangedParams;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return 1;
    }
}
