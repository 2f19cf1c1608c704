/*
 * Listens for downtime-reason created and changed notifications. For each one, it registers a
 * signal event and reloads the cached equipment state record that the downtime belongs to.
 * InnerStart registers two type-filtered subscriptions that both route to HandleReasonEvent, and
 * InnerStop disposes them; the subscriptions array is the only state kept between those calls.
 * Each event first looks up its equipment and reason, builds a signal model stamped with the
 * current server time and registers it. It then finds the owning state record and reloads its
 * cache entry.
 */
using System;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimeReasonWatcher : RuntimeBase
{
    private readonly IDowntimeReasonService downtimeReasonService;
    private readonly DowntimeReasonNotifier downtimeReasonNotifier;
    private readonly ISignalService signalService;
    private readonly IDateTimeOffsetProvider timeProvider;
    
    private IDisposable[] subscriptions;

    public DowntimeReasonWatcher(IDowntimeReasonService downtimeReasonService, DowntimeReasonNotifier downtimeReasonNotifier,
        ISignalService signalService, IDateTimeOffsetProvider timeProvider)
    {
        this.downtimeReasonService = downtimeReasonService;
        this.downtimeReasonNotifier = downtimeReasonNotifier;
        this.signalService = signalService;
        this.timeProvider = timeProvider;
    }

    private void HandleReasonEvent(DowntimeReasonActionDto action)
    {
        // Order matters: if the equipment or reason lookup throws here, the context reset below
        // does not run for that event.
        HandleForSignalService(action);
        HandleForContextReset(action);
    }
    
    private void HandleForContextReset(DowntimeReasonActionDto action)
    {
        // Walks from the downtime reason to its downtime info's record; an unknown id yields null
        // and nothing is reloaded.
        var equipmentStateRecord = Orm.Query.All<DowntimeReason>().Where(r => r.Id == action.Id)
            .Select(x => x.DowntimeInfo.Record).FirstOrDefault();

        if (equipmentStateRecord == null)
        {
            return;
        }

        // Built without short-downtime folding, so it only reloads this one record's cache entry.
        var contextReloader = new EquipmentStateRecordContext(downtimeReasonService, ignoreShortDowntime: false,
            shortDowntimeDuration: TimeSpan.Zero, dateTimeOffsetProvider: timeProvider);

        contextReloader.ReloadCacheModelEntity(equipmentStateRecord);
    }

    private void HandleForSignalService(DowntimeReasonActionDto action)
    {
        var equipment = Orm.Query.All<Equipment>().FirstOrDefault(eq => eq.Id == action.EquipmentId);
        if (equipment == null)
        {
            throw new EquipmentNotFoundException();
        }
        
        var reason = Orm.Query.All<ReferenceBookReasonsOfDowntime>().FirstOrDefault(r => r.Id == action.ReasonId);
        if (reason == null)
        {
            throw new InvalidOperationException("Reason not found");
        }
        
        // Fire time is the server clock when the event is handled, separate from the downtime's
        // own start and end dates carried by the action.
        var eventServertime = timeProvider.Now;
        var model = new DonwtimeReasonForSignal(
            driverIdentifier: equipment.DriverIdentifier,
            name: reason.Name,
            systemDefinedReasonOfDowntime: reason.SystemDefinedReasonOfDowntime,
            status: action.Status,
            fireTime: eventServertime,
            startTime: action.StartDate,
            endTime:action.EndDate, 
            operatorComment: action.OperatorComment)
        {
            DowntimeId = action.Id,
            ReasonRefId = action.ReasonId,
        };
        NotifySignalService(model);
    }
    
    private void NotifySignalService(DonwtimeReasonForSignal model)
    {
        signalService.RegisterEvent(model);
    }

    protected override void InnerStart()
    {
        base.InnerStart();
        
        subscriptions = [
            downtimeReasonNotifier.Subscribe(x => x is DowntimeReasonCreatedActionDto, HandleReasonEvent),
            downtimeReasonNotifier.Subscribe(x => x is DowntimeReasonChangedActionDto, HandleReasonEvent)
        ];
    }

    protected override void InnerStop()
    {
        base.InnerStop();

        // Null before the first start and after a stop, so stopping twice, or stopping without
        // starting, disposes nothing.
        foreach (var subscription in subscriptions ?? [])
        {
            subscription.Dispose();
        }
        subscriptions = null;
    }
}
