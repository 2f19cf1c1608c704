/*
 * Tracks, per indicator, the one validation record currently open in the database, and keeps a
 * copy in memory so that repeated calls with the same threshold and program context write nothing.
 * Each public call first loads, once per indicator for this instance, any record still open in the
 * database (EndDate null). It then closes and opens records as the threshold or context changes.
 * Each open and each close runs in its own new transaction with unlimited retries, and then raises
 * a signal event and a status notification built from the mapped model. Both dictionaries are
 * shared by concurrent callers.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class IndicatorValidationJournalService
{
    private readonly ISystemSessionExecutor sessionExecutor;
    private readonly ISignalService signalService;
    private readonly IndicatorValidationStatusNotifier indicatorValidationStatusNotifier;
    /// <summary>
    /// Indicator ids whose open record has already been looked up in the database; only the keys
    /// matter, and the value is always true.
    /// </summary>
    private readonly ConcurrentDictionary<long, bool> resumedRecords = new();
    /// <summary>
    /// Id of the open record and the threshold and context it was opened for, keyed by indicator
    /// id; a missing key means no open record is known.
    /// </summary>
    private readonly ConcurrentDictionary<long, RunningValidationRecordInfo> runningRecordInfoByIndicator = new();

    public IndicatorValidationJournalService(
        ISystemSessionExecutor sessionExecutor,
        ISignalService signalService,
        IndicatorValidationStatusNotifier indicatorValidationStatusNotifier)
    {
        this.sessionExecutor = sessionExecutor;
        this.signalService = signalService;
        this.indicatorValidationStatusNotifier = indicatorValidationStatusNotifier;
    }

    /// <summary>
    /// A null threshold closes the open record. The same threshold descriptor with all four context
    /// ids equal does nothing. Anything else closes the old record, if there is one, and opens a
    /// new one. Example: if the open record has descriptor 5 and a call arrives with descriptor 7
    /// and the same context, the old record ends at the timestamp and a new record starts at that
    /// same timestamp.
    /// </summary>
    public void CreateOrUpdateJournalRecord(
        Guid driverIdentifier,
        int channel,
        ProgramContext context,
        long indicatorId,
        DateTimeOffset timestamp,
        ThresholdItem threshold)
    {
        // Deconstruction follows ProgramContext's positional order: version, subprogram, program
        // record, subprogram record.
        var (controlProgramVersionId, subprogramId, programRecordId, subprogramRecordId) = context;
        // Must run before the dictionary is read, so a record left open in the database is
        // compared or closed instead of a second open record being created.
        EnsureRunningRecordResumed(indicatorId);
        var isThresholdListEmpty = threshold == null;
        if (isThresholdListEmpty)
        {
            // TryRemove fetches and removes in one step; the close passes a null threshold, so the
            // status notification reports that no threshold applies.
            if (runningRecordInfoByIndicator.TryRemove(indicatorId, out var memoryRecord))
                CloseCurrentRunningRecord(memoryRecord.Id, timestamp, null);
            return;
        }
        if (runningRecordInfoByIndicator.TryGetValue(indicatorId, out var runningRecord))
        {
            // The ids are nullable and null equals null, so two contexts without a subprogram or
            // record ids still match.
            if ((runningRecord.ThresholdDescriptorId == threshold!.ThresholdDescriptorId)
                && (runningRecord.ProgramRecordId == programRecordId)
                && (runningRecord.SubprogramRecordId == subprogramRecordId)
                && (runningRecord.ControlProgramVersionId == controlProgramVersionId)
                && (runningRecord.SubprogramId == subprogramId))
                return;

            // The close is sent with the new threshold, so its status notification already carries
            // it; the creation below sends a second one.
            CloseCurrentRunningRecord(runningRecord.Id, timestamp, threshold);
        }
        var recordId = CreateNextRunningRecord(driverIdentifier, channel, programRecordId, subprogramRecordId,
            controlProgramVersionId, subprogramId, indicatorId, timestamp, threshold);
        var record = new RunningValidationRecordInfo(recordId, threshold.ThresholdDescriptorId,
            programRecordId, subprogramRecordId, controlProgramVersionId, subprogramId);
        // The indexer overwrites the entry for the record that was just closed.
        runningRecordInfoByIndicator[indicatorId] = record;
    }

    /// <summary>
    /// Does nothing when no open record is known; the entry is removed only after the database
    /// close returns, so if the close throws, the entry stays.
    /// </summary>
    public void CloseJournalRecord(long indicatorId, DateTimeOffset timestamp)
    {
        EnsureRunningRecordResumed(indicatorId);
        if (!runningRecordInfoByIndicator.TryGetValue(indicatorId, out var runningRecord))
            return;
        CloseCurrentRunningRecord(runningRecord.Id, timestamp, null);
        runningRecordInfoByIndicator.TryRemove(indicatorId, out _);
    }

    /// <summary>
    /// Queries the first open record for the indicator that has an indicator and a threshold
    /// descriptor; missing optional links are projected as null ids.
    /// </summary>
    private void EnsureRunningRecordResumed(long indicatorId)
    {
        if (resumedRecords.ContainsKey(indicatorId))
            return;

        var memoryRecord = sessionExecutor.Execute(() =>
            Session.Current.Query.All<IndicatorValidationRecord>()
                .Where(record => (record.Indicator != null) &&
                    (record.ThresholdDescriptor != null) &&
                    (record.Indicator.Id == indicatorId) &&
                    (record.EndDate == null))
                .Select(record =>
                    new RunningValidationRecordInfo(
                        record.Id,
                        record.ThresholdDescriptor.Id,
                        record.ProgramRecord == null ? null : record.ProgramRecord.Id,
                        record.SubprogramRecord == null ? null : record.SubprogramRecord.Id,
                        record.ControlProgramVersion == null ? null : record.ControlProgramVersion.Id,
                        record.Subprogram == null ? null : record.Subprogram.Id))
                .FirstOrDefault());
        // The indicator is marked as resumed even when no record was found, so the query runs only
        // once per indicator.
        resumedRecords.TryAdd(indicatorId, true);
        // TryAdd keeps any entry another call has already stored.
        if (memoryRecord != null)
            runningRecordInfoByIndicator.TryAdd(indicatorId, memoryRecord);
    }

    /// <summary>
    /// For an open record the event time is StartDate and the severity comes from the descriptor.
    /// For a closed record the event time is EndDate and the severity is null, which marks the end
    /// of the event.
    /// </summary>
    private void NotifySignalService(IndicatorValidationRecordModel model)
    {
        var timestamp = model.EndDate ?? model.StartDate;
        var severity = model.EndDate == null
            ? model.ThresholdSeverity
            : (ThresholdSeverity?)null;

        var info = new IndicatorValidationEventInfo
        {
            DriverIdentifier = model.DriverIdentifier,
            EventStartTime = timestamp,
            TimeStamp = timestamp,
            Severity = severity,
            ControlProgramVersionId = model.ControlProgramVersionId,
            SubprogramId = model.SubprogramId,
            ParameterId = model.ParameterId,
            IndicatorId = model.IndicatorId,
            ThresholdDescriptorId = model.ThresholdDescriptorId,
            ThresholdValue = model.ThresholdValue
        };

        signalService.RegisterEvent(info);
    }

    /// <summary>
    /// Skipped when the record has no indicator; a null threshold reports that no threshold
    /// applies.
    /// </summary>
    private void NotifySignalRService(long? indicatorId, ThresholdItem threshold)
    {
        if (!indicatorId.HasValue)
            return;
        var dto = new IndicatorValidationStatusDto { IndicatorId = indicatorId.Value, Threshold = threshold };
        indicatorValidationStatusNotifier.Register(dto);
    }

    /// <summary>
    /// Required links (version, indicator, descriptor) are loaded with Single and optional ids with
    /// SingleOrDefault. The mapping happens inside the session, so navigation ids are read while it
    /// is active.
    /// </summary>
    private long CreateNextRunningRecord(
        Guid driverIdentifier,
        int channel,
        long? programRecordId,
        long? subprogramRecordId,
        long controlProgramVersionId,
        long? subprogramId,
        long indicatorId,
        DateTimeOffset timestamp,
        ThresholdItem threshold)
    {
        var model = sessionExecutor.Execute(() =>
        {
            var record = new IndicatorValidationRecord
            {
                DriverIdentifier = driverIdentifier,
                Channel = channel,
                ProgramRecord = Session.Current.Query.SingleOrDefault<ProgramRecord>(programRecordId),
                SubprogramRecord = Session.Current.Query.SingleOrDefault<SubprogramRecord>(subprogramRecordId),
                ControlProgramVersion = Session.Current.Query.Single<ControlProgramVersion>(controlProgramVersionId),
                Subprogram = Session.Current.Query.SingleOrDefault<Subprogram>(subprogramId),
                Indicator = Session.Current.Query.Single<Indicator>(indicatorId),
                ThresholdDescriptor = Session.Current.Query.Single<ThresholdDescriptor>(threshold.ThresholdDescriptorId),
                StartDate = timestamp,
                ThresholdValue = threshold.Value
            };
            return Map(record);
        }, TransactionMode.Immediately | TransactionMode.New, HandleReprocessableExceptionStrategy.InstanceWithInfiniteAttempts);
        // The notifications are sent only after Execute has returned.
        NotifySignalService(model);
        NotifySignalRService(model.IndicatorId, threshold);
        // The returned id is what the caller caches as the running record.
        return model.Id;
    }

    /// <summary>
    /// Loads the record by id in a new transaction and sets EndDate; the threshold is used only for
    /// the status notification.
    /// </summary>
    private void CloseCurrentRunningRecord(long recordId, DateTimeOffset timestamp, ThresholdItem threshold)
    {
        var model = sessionExecutor.Execute(() =>
        {
            var record = Session.Current.Query.Single<IndicatorValidationRecord>(recordId);
            record.EndDate = timestamp;
            return Map(record);
        }, TransactionMode.Immediately | TransactionMode.New, HandleReprocessableExceptionStrategy.InstanceWithInfiniteAttempts);
        NotifySignalService(model);
        NotifySignalRService(model.IndicatorId, threshold);
    }


    /// <summary>
    /// Null-conditional access maps each missing link to a null id; the severity is read from the
    /// threshold descriptor.
    /// </summary>
    private static IndicatorValidationRecordModel Map(IndicatorValidationRecord entity) =>
        new()
        {
            Id = entity.Id,
            DriverIdentifier = entity.DriverIdentifier,
            Channel = entity.Channel,
            StartDate = entity.StartDate,
            EndDate = entity.EndDate,
            ProgramRecordId = entity.ProgramRecord?.Id,
            SubprogramRecordId = entity.SubprogramRecord?.Id,
            ControlProgramVersionId = entity.ControlProgramVersion?.Id,
            SubprogramId = entity.Subprogram?.Id,
            IndicatorId = entity.Indicator?.Id,
            ParameterId = entity.Parameter?.Id,
            ThresholdDescriptorId = entity.ThresholdDescriptor?.Id,
            ThresholdValue = entity.ThresholdValue,
            ThresholdSeverity = entity.ThresholdDescriptor?.Severity
        };


    /// <summary>
    /// Snapshot of a record, filled inside the session and read by the notifications after it ends.
    /// </summary>
    private class IndicatorValidationRecordModel
    {
        public long Id { get; set; }
        public Guid DriverIdentifier { get; set; }
        public int Channel { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public long? ProgramRecordId { get; set; }
        public long? SubprogramRecordId { get; set; }
        public long? ControlProgramVersionId { get; set; }
        public long? SubprogramId { get; set; }
        public long? ParameterId { get; set; }
        public long? IndicatorId { get; set; }
        public long? ThresholdDescriptorId { get; set; }
        public decimal? ThresholdValue { get; set; }
        public ThresholdSeverity? ThresholdSeverity { get; set; }
    }
}
