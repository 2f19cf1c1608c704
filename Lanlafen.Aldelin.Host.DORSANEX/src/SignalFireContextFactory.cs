/*
 * Builds the contexts for one signal fire and collects the events shown with each of them. An
 * event-driven fire yields one context per signal work center whose driver matches the event's
 * driver. Each such context holds the mapped triggering event, the latest events of every type for
 * that driver, indicator events from the active trigger's rules, the current job and, for
 * machine-state events, a downtime reason summary. A timer fire yields a single context that
 * covers all the signal's work centers. Create is lazy, so its database queries and exceptions
 * happen only while the caller enumerates.
 */
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using DORSANEX.Adapter.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalFireContextFactory : ISignalFireContextFactory
{
    private readonly ILogger<SignalFireContextFactory> logger;
    private readonly IEventSource eventSource;
    private readonly ISignalFireEventModelMapper mapper;

    public SignalFireContextFactory(
        ILogger<SignalFireContextFactory> logger,
        IEventSource eventSource,
        ISignalFireEventModelMapper mapper)
    {
        this.logger = logger;
        this.eventSource = eventSource;
        this.mapper = mapper;
    }

    public IEnumerable<SignalFireContext> Create(Signal signal, FireEventInfo fireInfo)
    {
        switch (fireInfo.FireSource)
        {
            case SignalFireSource.EventInfo:
            {
                // Because Create is an iterator, this ArgumentException surfaces on the first
                // MoveNext, not at the call.
                var fireInfoEventInfo =  fireInfo.EventInfo
                    ?? throw new ArgumentException("EventInfo can't be null if called by EventInfo SignalFireSource");

                // Mapped once and shared by every context produced for this event.
                var model = mapper.Map(fireInfoEventInfo);

                var workCentersForDriver =
                    signal.WorkCenters
                        .Where(workCenter => workCenter.DriverIdentifier == fireInfoEventInfo.DriverIdentifier);

                // When no work center matches the event's driver, nothing is yielded.
                foreach (var workCenter in workCentersForDriver)
                {
                    var signalFireEvents = GetSignalFireEvents(signal, workCenter, fireInfoEventInfo, model);

                    yield return SignalFireContext.NewContext(
                          fireInfo.FireTimeStamp
                        , workCenter
                        , fireInfo.SignalId
                        , signalFireEvents
                        , model
                        , fireInfoEventInfo.TimeStamp
                        , fireInfo.FireSource);
                }

                break;
            }
            case SignalFireSource.Timer:
            {
                // Timer fires carry no triggering event and no related events.
                yield return SignalFireContext.NewContext(
                      fireInfo.FireTimeStamp
                    , fireInfo.SignalId
                    , signal.WorkCenters
                    , fireInfo.FireSource);
                break;
            }
            default:
            {
                // Any other fire source throws here, also only when the caller enumerates.
                throw new NotImplementedException();
            }
        }
    }

    private List<SignalFireEventModel> GetSignalFireEvents(
        Signal signal
        , EquipmentModel workCenter
        , ILighweightEventInfo fireInfoEventInfo
        , SignalFireEventModel model)
    {
        // The result keeps this order: the driver's latest events, then the triggering event if it
        // is signal-only, then indicators, job, and downtime.
        var signalFireEvents = GetLastEventInfoConsideringCurrentEvent(workCenter.DriverIdentifier, fireInfoEventInfo).ToList();

        if (IsForSignal(fireInfoEventInfo))
        {
            //
            // Especial case. EventInfo that provoke the trigger, if it is for signal, it has not been saved in db yet,
            // then, we have to add to the signalFireEvents
            //
            signalFireEvents.Add(model);
        }

        signalFireEvents.AddRange(RelatedIndicatorEvents(signal, workCenter.DriverIdentifier));
        signalFireEvents.AddRange(RelatedJobEvents(fireInfoEventInfo, workCenter.Id));

        if (fireInfoEventInfo is MachineStateEventInfo machineStateEventInfo)
        {
            signalFireEvents.AddRange(RelatedDowntimeReason(machineStateEventInfo, workCenter.Id));
        }

        return signalFireEvents;
    }

    private IEnumerable<SignalFireEventModel> GetLastEventInfoConsideringCurrentEvent(
          Guid driverIdentifier
        , ILighweightEventInfo currentEvent)
    {
        var infos = new List<EventInfo>();

        // Each event type is processed separately, so an error in one type is logged and the
        // remaining types are still collected.
        foreach (var type in Enum.GetValues<EventInfoType>())
        {
            try
            {
                // Undefinded is skipped so that no placeholder type is queried.
                if (type == EventInfoType.Undefinded)
                {
                    continue;
                }

                // When the current event is a message, only it is kept for the Message type and
                // stored messages are not read.
                if (type == EventInfoType.Message && currentEvent is MessageEventInfo eventInfo)
                {
                    infos.Add(eventInfo);
                    continue;
                }

                // Adds the stored events of this type for the driver.
                infos.AddRange(eventSource.PreviousEventsOf<EventInfo>()
                    .WithDriverId(driverIdentifier)
                    .Where(x => x.EventInfoType == type));

                // Current events that are not full EventInfo objects cannot replace stored
                // entries.
                if (currentEvent is not EventInfo evInfo)
                {
                    continue;
                }

                // Any collected entry with the same driver, driver state and type is overwritten
                // by the current event, so the list shows the event that has just arrived.
                for (var i = 0; i < infos.Count; i++)
                {
                    var info = infos[i];
                    if (info.DriverIdentifier == evInfo.DriverIdentifier
                        && info.DriverStateIdentifier == evInfo.DriverStateIdentifier
                        && info.EventInfoType == evInfo.EventInfoType)
                    {
                        infos[i] = evInfo;
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogInformation(e, "Error while processing driver event GetLastEventInfoConsideringCurrentEvent");
            }
        }

        return infos.Select(mapper.Map);
    }

    private IEnumerable<SignalFireEventModel> RelatedIndicatorEvents(Signal signal, Guid driverIdentifier)
    {
        // Takes the rule group of the first trigger in the On state, and only when this driver's
        // signal exists and is On; otherwise no indicator events are returned.
        IRuleGroup? ruleGroup =
            signal.DriverSignals.GetValueOrDefault(driverIdentifier) is { CurrentState: SignalState.On } driverSignal
                ? driverSignal.Triggers.FirstOrDefault(trigger => trigger.CurrentState == TriggerState.On)?.RuleGroup
                : null;

        if (ruleGroup == null)
        {
            return Array.Empty<SignalFireEventModel>();
        }

        // Only indicator events are kept, oldest timestamp first.
        var indicatorEvents = FillTriggerRuleEvents(ruleGroup)
            .OfType<IIndicatorEventInfo>()
            .OrderBy(eventInfo => eventInfo.TimeStamp)
            .Select(mapper.Map);

        return indicatorEvents;
    }

    /// <summary>
    /// Walks depth-first, yielding the current event of every rule in the On state, then descends
    /// into the children of groups; null yields nothing.
    /// </summary>
    private static IEnumerable<ILighweightEventInfo> FillTriggerRuleEvents(IRuleBase? ruleBase)
    {
        if (ruleBase is null)
        {
            yield break;
        }

        if (ruleBase is IRule { CurrentState: RuleState.On } rule && rule.CurrentEventInfo is not null)
        {
            yield return rule.CurrentEventInfo;
        }

        if (ruleBase is not IRuleGroup ruleGroup)
        {
            yield break;
        }

        foreach (var child in ruleGroup.Children)
        {
            foreach (var childEventInfo in FillTriggerRuleEvents(child))
            {
                yield return childEventInfo;
            }
        }
    }

    private IEnumerable<SignalFireEventModel> RelatedJobEvents(ILighweightEventInfo? fireInfo, long workCenterId)
    {
        // No job lookup is made when there is no event or when the event is itself a job or
        // maintenance placeholder.
        if (fireInfo is null or ProductionJobForSignal or MaintenanceForSignal)
        {
            yield break;
        }

        var jobsQuery = Query.All<Job>()
            .Where(job => job.Equipment != null && job.Equipment.Id == workCenterId);

        // A started job wins; otherwise a scheduled job must cover the event time with start
        // inclusive and end exclusive, so a job planned 08:00–10:00 matches 09:59 but not 10:00.
        var model = jobsQuery.FirstOrDefault(job => job.Status == JobStatus.Started)
            ?? jobsQuery.FirstOrDefault(job => job.Status == JobStatus.Scheduled
                && job.PlannedStart <= fireInfo.TimeStamp && job.PlannedEnd > fireInfo.TimeStamp);

        if (model is { })
        {
            switch (model)
            {
                case MaintenanceJob mJob:
                    yield return mapper.Map(new MaintenanceForSignal(mJob));
                    break;

                case ProductionJob pJob:
                    yield return mapper.Map(new ProductionJobForSignal(pJob));
                    break;

                // A job that is neither maintenance nor production adds nothing.
                default:
                    yield break;
            }
        }
        else
        {
            // With no matching job, both empty placeholders are returned so each kind still
            // appears.
            yield return mapper.Map(ProductionJobForSignal.Empty);
            yield return mapper.Map(MaintenanceForSignal.Empty);
        }
    }

    private IEnumerable<SignalFireEventModel> RelatedDowntimeReason(
          MachineStateEventInfo machineStateEventInfo
        , long workCenterId)
    {
        // Machine states that are not downtime produce no downtime entry.
        if (!DowntimeReasonService.IsDowntimeState(machineStateEventInfo.Type))
            yield break;

        // Picks the earliest state record of the same type on this work center that starts at or
        // after the event time.
        var record = Query.All<EquipmentStateRecord>()
                          .Where(@record => @record.Equipment.Id == workCenterId
                                         && @record.Type == machineStateEventInfo.Type
                                         && @record.StartDate >= machineStateEventInfo.TimeStamp)
                          .OrderBy(r => r.StartDate)
                          .Take(1);

        // The record may have zero, one or several downtime reasons.
        var downtimeReasons =
            record
                .Join(Query.All<DowntimeReason>(), @record => @record, downtime => downtime.DowntimeInfo.Record,
                    (@record, downtime) => new
                    {
                        DowntimeReasonName = downtime.Reason.Name,
                        Status = downtime.Status,
                        Comment = downtime.OperatorComment,
                    }).ToArray();

        // Blank names are dropped, so reasons "Jam", "" and "Setup" give "Jam; Setup".
        var downtimeReasonNames = string.Join("; ", downtimeReasons.Select(r => r.DowntimeReasonName).Where(r => !string.IsNullOrWhiteSpace(r)));
        // Status is Manual if any reason is manual, and Automatic otherwise, including when no
        // reason exists.
        var downtimeStatus = downtimeReasons.Any(r => r.Status == DowntimeStatus.Manual) ? DowntimeStatus.Manual : DowntimeStatus.Automatic;
        var downtimeComments = string.Join("; ", downtimeReasons.Select(r => r.Comment).Where(c => !string.IsNullOrWhiteSpace(c)));

        // A downtime entry is always yielded for a downtime state, with empty name and comment
        // text when no reason was found.
        yield return mapper.Map(new DonwtimeReasonForSignal(
              machineStateEventInfo.DriverIdentifier
            , downtimeReasonNames
            , null
            , downtimeStatus
            , machineStateEventInfo.TimeStamp
            , machineStateEventInfo.TimeStamp
            , null
            , downtimeComments));
    }

    /// <summary>
    /// True for the signal-only event types that GetSignalFireEvents appends directly from the
    /// trigger.
    /// </summary>
    private static bool IsForSignal(ILighweightEventInfo eventInfo)
    {
        return eventInfo is MaintenanceForSignal
                 or ProductionJobForSignal
                 or DonwtimeReasonForSignal
                 or WorkCenterScheduleStateChanged;
    }
}
