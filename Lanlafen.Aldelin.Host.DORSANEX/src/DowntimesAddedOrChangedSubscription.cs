/*
 * Sends a SignalR notification for each downtime reason created or changed on the requested work
 * center, or on every work center when WorkCenterId is null.
 */
using System.Collections.Immutable;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class DowntimesAddedOrChangedSubscription(
    IDowntimeReasonService downtimeReasonService,
    DowntimeReasonNotifier downtimeReasonNotifier,
    ISignalRClient client,
    DowntimeAddedOrChangedParams request)
    : SignalRSubscription<ISignalRClient, DowntimeAddedOrChangedParams>(client, request)
{
    private void Action(DowntimeReasonActionDto downtimeReasonActionDto)
    {
        // Other downtime reason action kinds are ignored.
        if (downtimeReasonActionDto is not (DowntimeReasonCreatedActionDto or DowntimeReasonChangedActionDto))
            return;

        // Notifies only when the record type is among the downtime classified states that the
        // service returns for that equipment id.
        if (downtimeReasonService.GetDowntimeClassifiedStates(downtimeReasonActionDto.EquipmentId).Contains(downtimeReasonActionDto.RecordType))
        {
            Client.DowntimeAddedOrChanged(new DowntimeAddedOrChangedResponse()
            {
                WorkCenterId = downtimeReasonActionDto.EquipmentId
            });
        }
    }

    private IDisposable subscription;

    /// <inheritdoc />
    public override void Subscribe()
    {
        // The predicate passes every event when no work center was requested; otherwise it passes
        // only events whose EquipmentId equals the requested id.
        subscription = downtimeReasonNotifier.Subscribe(x => Request.WorkCenterId == null || x.EquipmentId == Request.WorkCenterId, Action);
    }

    /// <inheritdoc />
    public override void Dispose()
    {
        subscription?.Dispose();
    }

}
