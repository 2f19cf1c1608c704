/*
 * Keeps a bounded in-memory history of signal fires and serves it filtered by the equipment the
 * current user can see. Add turns a signal and its fire info into contexts through the factory. It
 * places each context both in the history, which is trimmed to MaxFires, and in a pending queue
 * that Notify drains by raising SignalFire for each entry. GetSignalFired summarises the fires of
 * one signal, and GetSignalFireContext expands one fire into event info models captioned by the
 * title service. A context is announced only by a Notify call made after its Add.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalFireContextCollector : ISignalFireContextCollector
{
    /// <summary>
    /// Add trims the history back to this many entries by dropping the oldest first; the pending
    /// queue is not capped.
    /// </summary>
    private const int MaxFires = 1000;

    private readonly ConcurrentQueue<SignalFireContext> fires = new();
    private readonly ILogger<SignalFireContextCollector> logger;
    /// <summary>
    /// Contexts added but not yet announced; Notify empties it, so it grows between Notify calls.
    /// </summary>
    private readonly ConcurrentQueue<SignalFireContext> firesToNotify = new();

    private readonly ITitleService titleService;
    private readonly IEquipmentDataService equipmentDataService;
    private readonly ISignalFireContextFactory signalFireContextFactory;

    public SignalFireContextCollector(
        ILogger<SignalFireContextCollector> logger,
        ITitleService titleService,
        IEquipmentDataService equipmentDataService,
        ISignalFireContextFactory signalFireContextFactory)
    {
        this.logger = logger;
        this.titleService = titleService;
        this.equipmentDataService = equipmentDataService;
        this.signalFireContextFactory = signalFireContextFactory;
    }

    public event Action<SignalFireContext>? SignalFire;

    public IEnumerable<SignalFireModel> GetSignalFired(long signalId)
    {
        // The method is an iterator, so this lookup runs when enumeration starts, not when the
        // method is called.
        var visibleWorkCenters = equipmentDataService.GetAvailableEquipments<EquipmentIdent>()
            .Select(x => x.Id)
            .ToArray();

        // ToArray takes a snapshot, so a concurrent Add or trim cannot change the loop while
        // results are yielded.
        foreach (var fireContext in fires.Where(f => f.SignalId == signalId).ToArray())
        {
            //
            // If it was a work center signal, we should check if visible for the user
            //
            if (fireContext.WorkCenter != null && visibleWorkCenters.Contains(fireContext.WorkCenter.Id))
            {
                yield return new SignalFireModel
                {
                    Id = fireContext.Id,
                    FireTimeStamp = fireContext.FireTimeStamp,
                    EventTimeStamp = fireContext.FiredEventInfoTimeStamp,
                    EquipmentName = fireContext.WorkCenter.Name,
                    Reason = fireContext.FireSource.GetName(),
                };
                // Skips the group check so a fire with a visible single work center is reported
                // only once.
                continue;
            }

            //
            // If it was a group signal, we should filter visible work centers before send to the user
            //
            if (fireContext.WorkCenters.Any(workCenter => visibleWorkCenters.Contains(workCenter.Id)))
            {
                // For group members A (visible), B (hidden) and C (visible), EquipmentName becomes
                // "A, C"; a group with no visible member yields nothing.
                var names = fireContext.WorkCenters
                    .Where(workCenter => visibleWorkCenters.Contains(workCenter.Id))
                    .Select(workCenter => workCenter.Name)
                    .ToArray();

                yield return new SignalFireModel
                {
                    Id = fireContext.Id,
                    FireTimeStamp = fireContext.FireTimeStamp,
                    EventTimeStamp = fireContext.FiredEventInfoTimeStamp,
                    EquipmentName = string.Join(", ", names),
                    Reason = fireContext.FireSource.GetName(),
                };
            }
        }
    }

    public SignalFireContextModel GetSignalFireContext(long fireId)
    {
        // First throws InvalidOperationException when the id is unknown or the fire has already
        // been trimmed from the history.
        var fireContext = fires.First(f => f.Id == fireId);

        return new SignalFireContextModel
        {
            Id = fireContext.Id,
            FireTimeStamp = fireContext.FireTimeStamp,
            ReasonString = fireContext.FireSource.GetName(),
            EventInfos = fireContext.RelatedEventInfoItems
                .Select(CreateEventInfoModel)
                .OrderBy(ei => ei.Name)
                .ToArray(),
            ReasonEventInfo = fireContext.FiredEventInfo is null ? null : CreateEventInfoModel(fireContext.FiredEventInfo),
        };
    }

    public void Add(Signal signal, FireEventInfo fireInfo)
    {
        foreach (var signalFireContext in signalFireContextFactory.Create(signal, fireInfo))
        {
            // Queued for notification before trimming, so a context pushed straight out of the
            // history is still announced.
            firesToNotify.Enqueue(signalFireContext);
            fires.Enqueue(signalFireContext);
            while (fires.Count > MaxFires)
            {
                fires.TryDequeue(out _);
            }
        }
    }

    public void Notify()
    {
        // Runs until the queue is empty, so contexts added by another thread during the drain may
        // be delivered in the same call.
        while (firesToNotify.TryDequeue(out var fireContext))
        {
            // A handler exception is logged and the loop moves on to the next context; later
            // handlers on the same event are not called for that context.
            try
            {
                SignalFire?.Invoke(fireContext);
            }
            catch (Exception exc)
            {
                logger.LogError(exc, "Error invoking SignalFire event:");
            }
        }
    }

    private EventInfoModel CreateEventInfoModel(SignalFireEventModel eventInfo)
    {
        var eventType = eventInfo.EventType;
        var title = titleService.GetCaption(eventType);
        var paris = eventInfo.Parameters;
        var parameters = paris
            .Select(p => new EventInfoModel.Pair
            {
                Name = titleService.GetCaption(eventType, p.Key),
                Value = p.Value,
            })
            .ToList();

        // A missing Class parameter gives an empty string.
        var className = paris.TryGetValue("Class", out var classPar) ? classPar : string.Empty;
        // Number is 0 when the parameter is absent or not an integer, e.g. "12a" gives 0.
        var number = paris.TryGetValue("Number", out var numberPar) ? int.TryParse(numberPar, out var num) ? num : 0 : 0;
        // A missing TimeStamp gives MinValue, but a present value that cannot be parsed makes
        // DateTimeOffset.Parse throw.
        var timeStamp = paris.TryGetValue("TimeStamp", out var timeStampPar) ? DateTimeOffset.Parse(timeStampPar) : DateTimeOffset.MinValue;

        return new EventInfoModel(title, timeStamp, className, number, parameters);
    }
}
