/*
 * Notifies a SignalR client of ticket changes, either for one piece of equipment or for all.
 * Subscribe registers Filter and Notify with the ticket notification service. Filter passes every
 * change when no equipment is requested and otherwise only changes of that equipment. Notify sends
 * the ticket, version and equipment identifiers. Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using NJsonSchema.Annotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class TicketChangedResponse
{
    public required long TicketId { get; set; }
    public required long VersionId { get; set; }
    public required long WorkCenterId { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class TicketChangedParams : SignalRSubscriptionParams
{
    /// <summary>
    /// Null means changes of every piece of equipment are wanted.
    /// </summary>
    public long? EquipmentId { get; set; }

    public override int GetHashCode()
    {
        // Hashes the same single field Equals compares, so equal parameters share a hash.
        return HashCode.Combine(EquipmentId);
    }

    public override bool Equals(object? obj)
    {
        if (obj is not TicketChangedParams d)
        {
            return false;
        }
        return d.EquipmentId == EquipmentId;
    }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed class TicketChangeSubscription(
    TicketNotificationService ticketNotificationService,
    ISignalRClient client,
    TicketChangedParams request) : SignalRSubscription<ISignalRClient, TicketChangedParams>(client, request)
{
    private IDisposable? subscription;

    public override void Subscribe()
    {
        subscription = ticketNotificationService.Subscribe(Filter, Notify);
    }

    private bool Filter(TicketChange change)
    {
        if (Request.EquipmentId == null)
        {
            return true;
        }

        return change.EquipmentId == Request.EquipmentId;
    }

    private void Notify(TicketChange change)
    {
        // The change's EquipmentId is sent under the name WorkCenterId.
        Client.TicketChanged(new TicketChangedResponse
        {
            TicketId = change.TicketId, VersionId = change.VersionId, WorkCenterId = change.EquipmentId
        });
    }

    public override void Dispose() => subscription?.Dispose();
}
