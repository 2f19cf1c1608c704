/*
 * Turns ended switched-off equipment state records into statistic records showing how machine
 * counters changed while the equipment was off. On start, it subscribes to record events and
 * starts a background loop. The loop first loads, in a transaction, recent ended switched-off
 * records that have no statistic yet. It then processes the pending set every five minutes. The
 * event handler and the startup load both write to one concurrent dictionary keyed by record id,
 * and a later model for the same id replaces the earlier one. An entry leaves the dictionary only
 * when ProcessRecordModel returns true, so anything returning false is retried on the next pass.
 */
using System.Collections.Concurrent;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System.Reactive.Linq;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentSwitchedOffStatisticService : RuntimeBase
{
    private readonly ILogger<EquipmentSwitchedOffStatisticService> logger;
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly IUpdateSessionExecutor updateSessionExecutor;
    private readonly IEventSource eventsSource;
    /// <summary>
    /// Written by the event subscription and the startup load, and read and pruned by the
    /// processing loop, which may run on different threads.
    /// </summary>
    private readonly ConcurrentDictionary<long, EquipmentStateRecordModel> unprocessedRecordModels = new();
    private List<IDisposable> subscriptions = new();
    private CancellationTokenSource? processingCts;

    private static readonly TimeSpan IntervalBetweenProcess = TimeSpan.FromMinutes(5);
    private static readonly TimeSpan ProcessedPeriod = new TimeSpan(100, 0, 0, 0);
    /// <summary>
    /// Event search window: start events must fall within the hour before StartDate, and end events
    /// within the hour after EndDate.
    /// </summary>
    private static readonly TimeSpan MaxDistanceBetweenRecordDateAndEventTimeStamp = TimeSpan.FromHours(1);

    public EquipmentSwitchedOffStatisticService(
        ILogger<EquipmentSwitchedOffStatisticService> logger,
        ISystemSessionExecutor systemSessionExecutor,
        IUpdateSessionExecutor updateSessionExecutor,
        IEventSource eventsSource)
    {
        this.logger = logger;
        this.systemSessionExecutor = systemSessionExecutor;
        this.updateSessionExecutor = updateSessionExecutor;
        this.eventsSource = eventsSource;
    }

    private void AddUnprocessedRecordModels()
    {
        // Local midnight today minus 100 days, so older switched-off records are never queued by
        // this load.
        var startFrom = DateTimeOffset.Now.Date.Subtract(ProcessedPeriod);

        // The left join with the null filter keeps only records that have no statistic row yet.
        var recordModels = Query.All<EquipmentStateRecord>()
            .Where(c => (int) c.Type == (int)MachineStateType.SwitchedOff && c.StartDate >= startFrom &&
                        c.EndDate != null)
            .LeftJoin(Query.All<EquipmentSwitchedOffStatisticRecord>(), left => left, right => right.Record,
                (left, right) => new {record = left, statistic = right})
            .Where(c => c.statistic == null)
            .Select(c => new EquipmentStateRecordModel(c.record))
            .ToArray();

        foreach (var model in recordModels)
        {
            unprocessedRecordModels.AddOrUpdate(model.Id, _ => model, (_, __) => model);
        }
    }

    private void ProcessRecordModels()
    {
        try
        {
            if (!unprocessedRecordModels.Any())
            {
                return;
            }

            var processedIds = new List<long>();

            // All pending items are handled in one system session. Ids are removed only after
            // Execute returns, so if it throws, nothing is removed and every item is retried on
            // the next pass.
            systemSessionExecutor.Execute(() =>
            {
                foreach (var item in unprocessedRecordModels)
                {
                    if (ProcessRecordModel(item.Value))
                    {
                        processedIds.Add(item.Key);
                    }
                }
            });

            foreach (var id in processedIds)
            {
                unprocessedRecordModels.TryRemove(id, out _);
            }
        }
        catch (Exception e)
        {
            logger.LogError(e, $"{nameof(EquipmentSwitchedOffStatisticService)} processRecordModel error: ");
        }
    }

    /// <summary>
    /// Returns true when the record needs no more work, either because a statistic already exists
    /// or because one was just created. Returns false to keep it pending.
    /// </summary>
    public bool ProcessRecordModel(EquipmentStateRecordModel model)
    {
        if (model?.Type != MachineStateType.SwitchedOff || model.EndDate == null)
        {
            return false;
        }

        var equipment = GetEquipmentInfo(model.EquipmentId);
        if (equipment == null)
        {
            return false;
        }

        // An existing statistic counts as done, which stops a record queued twice from getting a
        // second statistic.
        var statisticRecord = Query
            .All<EquipmentSwitchedOffStatisticRecord>()
            .SingleOrDefault(c => c.Record.Id == model.Id);
        if (statisticRecord != null)
        {
            return true;
        }

        var modelStartDate = model.StartDate;
        var modelEndDate = model.EndDate;

        // Per channel number, the latest event within the hour before the off period began.
        var lastEventsAtStartDate = Query.All<MachineStatisticsEvent>()
            .ByDriver(equipment.DriverIdentifier)
            .Where(c => c.TimeStamp < modelStartDate && modelStartDate - c.TimeStamp < MaxDistanceBetweenRecordDateAndEventTimeStamp)
            .GroupBy(c => c.Number)
            .Select(c => new
            {
                channelNumber = c.Key,
                channelEvent = c.OrderByDescending(d => d.TimeStamp).First()
            })
            .ToDictionary(c => c.channelNumber, c => c.channelEvent);

        // Per channel number, the earliest event within the hour after the off period ended.
        var lastEventsAtEndDate = Query.All<MachineStatisticsEvent>()
            .ByDriver(equipment.DriverIdentifier)
            .Where(c => 
                c.TimeStamp > modelEndDate && 
                c.TimeStamp - modelEndDate < MaxDistanceBetweenRecordDateAndEventTimeStamp)
            .GroupBy(c => c.Number)
            .Select(c => new
            {
                channelNumber = c.Key,
                channelEvent = c.OrderBy(d => d.TimeStamp).First()
            })
            .ToDictionary(c => c.channelNumber, c => c.channelEvent);

        var currentDateTime = DateTimeOffset.Now;
        
        // Less than an hour after EndDate, end events can still arrive, so any channel with a
        // start event but no end event defers the record. Example: EndDate 10:00, now 10:30,
        // channel 2 lacks an end event, so the method returns false; at 11:05 the same channel is
        // simply skipped.
        if (!(currentDateTime - model.EndDate.Value >= TimeSpan.FromHours(1)))
        {
            foreach (var kvp in lastEventsAtStartDate)
            {
                if (!lastEventsAtEndDate.ContainsKey(kvp.Key))
                {
                    return false;
                }
            }
        }

        var numberOfPartsChange = 0;
        var powerOnChange = TimeSpan.Zero;
        var automaticOperationTimeChange = TimeSpan.Zero;
        var cuttingTimeChange = TimeSpan.Zero;
        // Each metric keeps the largest delta over channels that have both events. Starting at
        // zero means negative deltas give zero, and no matched channel gives all zeros. Example:
        // channel 1 has 120 to 125 parts and channel 2 has 40 to 43, so numberOfPartsChange is 5.
        foreach (var kvp in lastEventsAtStartDate)
        {
            var channelNumber = kvp.Key;
            if (!lastEventsAtEndDate.TryGetValue(channelNumber, out var lastEventAtEndDate))
            {
                continue;
            }
            var lastEventAtStartDate = kvp.Value;

            numberOfPartsChange = Math.Max(
                numberOfPartsChange,
                lastEventAtEndDate.TotalNumberOfMachinedParts - lastEventAtStartDate.TotalNumberOfMachinedParts);
            powerOnChange = GetMaxTimeSpan(
                powerOnChange,
                lastEventAtEndDate.PowerOnPeriod - lastEventAtStartDate.PowerOnPeriod);
            automaticOperationTimeChange = GetMaxTimeSpan(
                automaticOperationTimeChange, 
                lastEventAtEndDate.AutomaticOperationTime - lastEventAtStartDate.AutomaticOperationTime);
            cuttingTimeChange = GetMaxTimeSpan(
                cuttingTimeChange, 
                lastEventAtEndDate.CuttingTime - lastEventAtStartDate.CuttingTime);
        }

        // Construction is the only step taken with the new statistic. It is tied to the state
        // record loaded by the model's id.
        new EquipmentSwitchedOffStatisticRecord(
            Query.Single<EquipmentStateRecord>(model.Id), 
            numberOfPartsChange, 
            powerOnChange, 
            automaticOperationTimeChange, 
            cuttingTimeChange);
        return true;
    }

    private EquipmentInfo? GetEquipmentInfo(long equipmentId)
    {
        var equipment = Query.SingleOrDefault<Equipment>(equipmentId);

        // Only the id and driver identifier are kept; the driver identifier scopes the event
        // queries.
        return equipment == null ? null : new EquipmentInfo(equipment.Id, equipment.DriverIdentifier);
    }

    private static TimeSpan GetMaxTimeSpan(TimeSpan left, TimeSpan right)
    {
        // On equal values the left argument is returned.
        return left < right ? right : left;
    }

    private void HandleEquipmentSwitchedOffRecord(EquipmentStateRecordModel model)
    {
        // Same upsert as the startup load, so a repeated event for one record replaces its pending
        // model.
        unprocessedRecordModels.AddOrUpdate(model.Id, _ => model, (_, __) => model);
    }

    protected override void InnerStart()
    {
        base.InnerStart();

        // Disposing earlier subscriptions first stops a repeated start from handling each event
        // twice.
        subscriptions.ForEach(x => x?.Dispose());
        subscriptions.Clear();
        // The filter mirrors the type and EndDate check in ProcessRecordModel, so only ended
        // switched-off records are queued.
        subscriptions.Add(eventsSource
            .EventsOf<EquipmentStateRecordModel>()
            .Where(x => x.Type == MachineStateType.SwitchedOff && x.EndDate.HasValue)
            .Subscribe(HandleEquipmentSwitchedOffRecord));

        // The loop runs until InnerStop cancels it. Processing errors are caught
        // inside ProcessRecordModels, so one failure does not end the loop.
        processingCts?.Cancel();
        processingCts = new CancellationTokenSource();
        var token = processingCts.Token;
        Task.Factory.StartNew(async () =>
        {
            // The backlog is loaded once per start, before the first processing pass.
            updateSessionExecutor.ExecuteTransactionally(AddUnprocessedRecordModels);
            while (!token.IsCancellationRequested)
            {
                ProcessRecordModels();

                await Task.Delay(IntervalBetweenProcess, token);
            }
        });
    }

    protected override void InnerStop()
    {
        base.InnerStop();

        // Cancelling ends the loop at its next token check or during the delay.
        processingCts?.Cancel();
        processingCts?.Dispose();
        processingCts = null;

        // Disposing the subscription stops new records from being queued after stop.
        subscriptions.ForEach(x => x?.Dispose());
        subscriptions.Clear();
    }

    private class EquipmentInfo
    {
        public long Id { get; }

        public Guid DriverIdentifier { get; }

        public EquipmentInfo(long id, Guid driverIdentifier)
        {
            Id = id;
            DriverIdentifier = driverIdentifier;
        }
    }
}
