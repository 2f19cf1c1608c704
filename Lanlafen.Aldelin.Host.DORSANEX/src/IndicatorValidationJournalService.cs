/*
 * Tracks in memory one open journal record per indicator and opens, replaces or closes it in
 * storage as validation results arrive. Each public call first runs EnsureRunningRecordResumed,
 * which loads the indicator's open record (one with no EndDate) from storage once, so a record
 * left open there is picked up again. CreateOrUpdateJournalRecord closes the open record and
 * creates a new one when the threshold or program context changes, and only closes it when the
 * threshold is null. CloseJournalRecord only closes. Every create or close writes through the
 * repository, reads the stored view model back, and then notifies both the signal service and
 * IndicatorValidationNotificationService.
 */
using System.Collections.Concurrent;
using DORSANEX.Core.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;
using DriverDeviceClass = Lanlafen.DORSANEX.Contracts.DriverDeviceClass;
using ThresholdSeverity = Lanlafen.Aldelin.Host.DORSANEX.ThresholdSeverity;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationJournalService
{
    /// <summary>
    /// Indicators whose open record has already been looked up in storage; only the key matters,
    /// and the value is always true.
    /// </summary>
    private readonly ConcurrentDictionary<long, bool> resumedRecords = new();
    
    // indicatorId - runningRecordInfo
    private readonly ConcurrentDictionary<long, RunningValidationRecordInfo> runningRecordInfoByIndicator = new();
    /// <summary>
    /// Used only to find a still-open record when an indicator is first seen; writes go through
    /// repositoryExecutor.
    /// </summary>
    private readonly IInScopeExecutor<IReadEntityRepository<IndicatorValidationRecord>> readEntityRepositoryExecutor;
    private readonly IInScopeExecutor<EntityRepositoryBase<IndicatorValidationRecord,
        IndicatorValidationRecordJournalViewModel,
        IndicatorValidationRecordJournalBaseModel>> repositoryExecutor;
    private readonly ISignalService signalService;
    private readonly IndicatorValidationNotificationService indicatorValidationNotificationService;

    public IndicatorValidationJournalService(
        IInScopeExecutor<IReadEntityRepository<IndicatorValidationRecord>> readEntityRepositoryExecutor,
        IInScopeExecutor<EntityRepositoryBase<IndicatorValidationRecord,
            IndicatorValidationRecordJournalViewModel,
            IndicatorValidationRecordJournalBaseModel>> repositoryExecutor,
        ISignalService signalService, 
        IndicatorValidationNotificationService indicatorValidationNotificationService)
    {
        this.readEntityRepositoryExecutor = readEntityRepositoryExecutor;
        this.repositoryExecutor = repositoryExecutor;
        this.signalService = signalService;
        this.indicatorValidationNotificationService = indicatorValidationNotificationService;
    }

    /// <summary>
    /// A null threshold closes any open record and leaves none. A non-null threshold keeps the open
    /// record when its descriptor and all four context ids match; otherwise the old record is
    /// closed and a new one opened. Example: the open record has descriptor 5 and program record
    /// 10, and the call has descriptor 5 and program record 11; the old record gets EndDate =
    /// timestamp and a new record starts at the same timestamp.
    /// </summary>
    public void CreateOrUpdateJournalRecord(Guid driverIdentifier, int channel, ProgramContext context,
        long indicatorId, DateTimeOffset timestamp, ThresholdItem? threshold)
    {
        // Must run first so that the lookups below see a record left open in storage by an earlier
        // run.
        EnsureRunningRecordResumed(indicatorId);

        if (threshold == null)
        {
            // TryRemove reads and drops the entry in one step, so no entry is left for the
            // indicator afterwards.
            if (runningRecordInfoByIndicator.TryRemove(indicatorId, out var recordInfo))
            {
                CloseCurrentRunningRecord(recordInfo.Id, timestamp, null);
            }

            return;
        }

        if (runningRecordInfoByIndicator.TryGetValue(indicatorId, out var runningRecordInfo))
        {
            // All five ids must be equal for the result to count as unchanged; a change in any one
            // of them splits the journal at this timestamp.
            if (runningRecordInfo.ThresholdDescriptorId == threshold.ThresholdDescriptorId
                && runningRecordInfo.ProgramRecordId == context.ProgramRecordId
                && runningRecordInfo.SubprogramRecordId == context.SubprogramRecordId
                && runningRecordInfo.ControlProgramVersionId == context.ControlProgramVersionId
                && runningRecordInfo.SubprogramId == context.SubprogramId)
            {
                return;
            }

            // The new threshold is passed so the notification service announces the incoming
            // threshold and not null; the signal event still has no severity because the closed
            // record has an EndDate.
            CloseCurrentRunningRecord(runningRecordInfo.Id, timestamp, threshold);
        }

        var recordId = CreateNextRunningRecord(
            driverIdentifier, channel, context.ProgramRecordId, context.SubprogramRecordId,
            context.ControlProgramVersionId, context.SubprogramId, indicatorId, timestamp, threshold);

        runningRecordInfo = new RunningValidationRecordInfo(
            recordId,
            threshold.ThresholdDescriptorId,
            context.ProgramRecordId,
            context.SubprogramRecordId,
            context.ControlProgramVersionId, 
            context.SubprogramId);
        // The indexer overwrites the entry of the record closed above.
        runningRecordInfoByIndicator[indicatorId] = runningRecordInfo;
    }

    /// <summary>
    /// Does nothing when the indicator has no open record, even after the lookup in storage.
    /// </summary>
    public void CloseJournalRecord(long indicatorId, DateTimeOffset timestamp)
    {
        EnsureRunningRecordResumed(indicatorId);

        if (!runningRecordInfoByIndicator.TryGetValue(indicatorId, out var currentJournalRecordInfo))
        {
            return;
        }

        // Closes first and then removes, so if the repository call throws, the entry stays and a
        // later call tries to close it again.
        CloseCurrentRunningRecord(currentJournalRecordInfo.Id, timestamp, null);
        runningRecordInfoByIndicator.TryRemove(indicatorId, out _);
    }

    /// <summary>
    /// The first call for an indicator takes the first stored record that has this indicator, a
    /// threshold descriptor and no EndDate. Later calls return at once. The flag is set even when
    /// nothing is found, so storage is queried at most once per indicator for the life of this
    /// instance.
    /// </summary>
    private void EnsureRunningRecordResumed(long indicatorId)
    {
        if (resumedRecords.TryGetValue(indicatorId, out _))
        {
            return;
        }

        var record = readEntityRepositoryExecutor.ExecuteRead(repository =>
            repository.Get()
                .Where(record => record.Indicator != null
                                 && record.ThresholdDescriptor != null
                                 && record.Indicator.Id == indicatorId
                                 && record.EndDate == null)
                .Select(record => new RunningValidationRecordInfo(
                    record.Id,
                    record.ThresholdDescriptor!.Id,
                    (long?)record.ProgramRecord!.Id,
                    (long?)record.SubprogramRecord!.Id,
                    (long?)record.ControlProgramVersion!.Id,
                    (long?)record.Subprogram!.Id))
                .FirstOrDefault());

        resumedRecords.TryAdd(indicatorId, true);

        if (record != null)
        {
            // TryAdd does not replace an entry that is already present.
            runningRecordInfoByIndicator.TryAdd(indicatorId, record);
        }
    }
    
    /// <summary>
    /// A closed record reports its EndDate as both start and time and has no severity. An open
    /// record reports its StartDate and its threshold severity. Example: EndDate 10:05 gives
    /// timestamp 10:05 and severity null.
    /// </summary>
    private void NotifySignalService(IndicatorValidationRecordJournalViewModel model)
    {
        var timestamp = model.EndDate ?? model.StartDate;
        var severity = model.EndDate != null ? (ThresholdSeverity?)null : model.ThresholdSeverity;
        var eventInfo = new IndicatorValidationEventInfo
        {
            DriverIdentifier = model.DriverIdentifier,
            Class = DriverDeviceClass.Machine,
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

        signalService.RegisterEvent(eventInfo);
    }
    
    /// <summary>
    /// Sends nothing when the stored record has no indicator id.
    /// </summary>
    private void NotifySignalRService(long? indicatorId, ThresholdItem? threshold)
    {
        if (indicatorId == null) return;

        var dto = new IndicatorValidationDto
        {
            IndicatorId = indicatorId.Value,
            Threshold = threshold
        };
        indicatorValidationNotificationService.Register(dto);
    }

    /// <summary>
    /// Adds the record, reads it back by the id that Add returns to get the full view model,
    /// notifies both listeners, and returns the id that the caller keeps as the open record.
    /// </summary>
    private long CreateNextRunningRecord(Guid driverIdentifier, int channel, long? programRecordId, long? subprogramRecordId,
        long controlProgramVersionId, long? subprogramId, long indicatorId, DateTimeOffset timestamp, ThresholdItem threshold)
    {
        var inputModel = new IndicatorValidationRecordJournalBaseModel
        {
            DriverIdentifier = driverIdentifier,
            Channel = channel,
            ProgramRecordId = programRecordId,
            SubprogramRecordId = subprogramRecordId,
            ControlProgramVersionId = controlProgramVersionId,
            SubprogramId = subprogramId,
            IndicatorId = indicatorId,
            ParameterId = threshold.ParameterId,
            ThresholdDescriptorId = threshold.ThresholdDescriptorId,
            ThresholdValue = threshold.Value,
            StartDate = timestamp
        };
        var viewModel = repositoryExecutor.ExecuteRead(repository => repository.Get(repository.Add(inputModel)));

        NotifySignalService(viewModel);
        NotifySignalRService(viewModel.IndicatorId, threshold);
        
        return viewModel.Id;
    }

    /// <summary>
    /// Loads the stored record, sets only its EndDate, saves it, and reads it back so the
    /// notifications carry the stored values.
    /// </summary>
    private void CloseCurrentRunningRecord(long recordId, DateTimeOffset timestamp, ThresholdItem? threshold)
    {
        var journalViewModel = repositoryExecutor.ExecuteRead(repository =>
        {
            var targetModel = repository.Get(recordId);
            targetModel.EndDate = timestamp;
            
            return repository.Get(repository.Update(targetModel));
        });
        
        NotifySignalService(journalViewModel);
        NotifySignalRService(journalViewModel.IndicatorId, threshold);
    }
}
