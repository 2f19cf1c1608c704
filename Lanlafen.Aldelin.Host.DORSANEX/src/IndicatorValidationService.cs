/*
 * Validates each incoming indicator value under a per-indicator semaphore. The value is validated
 * only when validation is enabled for its work center, the machine is in Production at the value's
 * time, a program context can be found and thresholds exist. When any of these fails,
 * HandleMissingThresholds writes a null threshold, closes the journal record and, on a state
 * change, sends a disabled notice. Otherwise the thresholds are written, the matched threshold is
 * computed and the journal service records it. The program context comes either from program and
 * subprogram records that cover the timestamp or from the single active production job, as the
 * work center's strategy chooses.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.IndicatorValidation;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Checks each indicator value against the thresholds for the program running on its work center
/// and keeps the journal matching the result; listeners are told when checking turns on or off for
/// an indicator.
/// </summary>
public class IndicatorValidationService
{
    /// <summary>
    /// One semaphore with a count of 1 per indicator makes Validate and TerminateValidationCycle
    /// run one at a time for the same indicator, while different indicators run in parallel;
    /// entries are never removed.
    /// </summary>
    private readonly ConcurrentDictionary<long, SemaphoreSlim> indicatorSemaphores = new();
    /// <summary>
    /// Last enabled state sent per indicator. A missing key reads as false in Validate and as true
    /// in HandleMissingThresholds, so the first call for an indicator sends a notice whichever path
    /// it takes.
    /// </summary>
    private readonly ConcurrentDictionary<long, bool> indicatorValidationStates = new();
    private readonly WorkCenterStateRegister workCenterStateRegister;
    private readonly IndicatorToWorkCenterCache indicatorToWorkCenterCache;
    private readonly IndicatorToParameterCache indicatorToParameterCache;
    private readonly IWorkCenterContextService workCenterContextService;
    private readonly ThresholdIndicatorService thresholdIndicatorService;
    private readonly IndicatorValidationJournalService indicatorValidationJournalService;
    private readonly IndicatorValidationStateNotifier indicatorValidationStateNotifier;
    private readonly ILogger<IndicatorValidationService> logger;

    public IndicatorValidationService(WorkCenterStateRegister workCenterStateRegister,
        IndicatorToWorkCenterCache indicatorToWorkCenterCache,
        IndicatorToParameterCache indicatorToParameterCache,
        IWorkCenterContextService workCenterContextService,
        ThresholdIndicatorService thresholdIndicatorService,
        IndicatorValidationJournalService indicatorValidationJournalService,
        IndicatorValidationStateNotifier indicatorValidationStateNotifier,
        ILogger<IndicatorValidationService> logger)
    {
        this.workCenterStateRegister = workCenterStateRegister;
        this.indicatorToWorkCenterCache = indicatorToWorkCenterCache;
        this.indicatorToParameterCache = indicatorToParameterCache;
        this.workCenterContextService = workCenterContextService;
        this.thresholdIndicatorService = thresholdIndicatorService;
        this.indicatorValidationJournalService = indicatorValidationJournalService;
        this.indicatorValidationStateNotifier = indicatorValidationStateNotifier;
        this.logger = logger;
    }

    internal void Validate(IndicatorValueInfo indicatorValueInfo)
    {
        var indicatorId = indicatorValueInfo.IndicatorId;
        // Waits before the try, so the finally block releases only a semaphore that was actually
        // taken.
        SemaphoreSlimWait(indicatorId);

        try
        {
            var value = indicatorValueInfo.Value;
            var timestamp = value.TimeStamp;
            var workCenterItem = indicatorToWorkCenterCache.Get(indicatorId);
            // A work center with validation turned off is handled the same way as one with no
            // thresholds.
            if (workCenterItem == null || !workCenterItem.EnableValidation)
            {
                HandleMissingThresholds(indicatorId, timestamp);
                return;
            }

            var workCenterId = workCenterItem.WorkCenterId;
            var channel = workCenterItem.MainChannel;
            // Values are checked only while the machine produces.
            if (workCenterStateRegister.GetWorkCenterState(workCenterId, timestamp).MachineStateType != MachineStateType.Production)
            {
                HandleMissingThresholds(indicatorId, timestamp);
                return;
            }

            // Null when the strategy is unknown or the program, version or subprogram cannot be
            // found at this timestamp.
            var context = GetProgramContext(workCenterItem, timestamp);
            if (context == null)
            {
                HandleMissingThresholds(indicatorId, timestamp);
                return;
            }

            // Thresholds depend on indicator, work center, version and subprogram, so a program
            // change at the same work center can pick a different set.
            var thresholds =
                indicatorToParameterCache.Get(indicatorId, workCenterId, context.ControlProgramVersionId, context.SubprogramId);
            if (thresholds.Length == 0)
            {
                HandleMissingThresholds(indicatorId, timestamp);
                return;
            }

            // The thresholds are written before the value is checked, even when the value is null.
            thresholdIndicatorService.Write(indicatorId, timestamp, thresholds);
            var validationResultThreshold = ValidateInternal(value.Value, thresholds);
            // A notice is sent only when the state changes; the first check of an indicator always
            // sends one.
            if (!indicatorValidationStates.GetValueOrDefault(indicatorId))
            {
                indicatorValidationStates[indicatorId] = true;
                indicatorValidationStateNotifier.Register(new IndicatorValidationStateDto { IndicatorId = indicatorId, Enabled = true });
            }

            // Called for every value; the journal service decides whether a record opens, changes
            // or closes.
            indicatorValidationJournalService.CreateOrUpdateJournalRecord(
                workCenterItem.DriverIdentifier,
                channel,
                context,
                indicatorId,
                timestamp,
                validationResultThreshold);
        }
        catch (Exception exception)
        {
            // The error is logged and not rethrown, so one bad value does not stop later ones; the
            // semaphore is still released in finally.
            logger.LogError(exception, "Indicator validation error");
        }
        finally
        {
            SemaphoreSlimRelease(indicatorId);
        }
    }

    /// <summary>
    /// Ends validation at the current UTC time instead of a value timestamp. It has no catch, so
    /// unlike Validate its errors reach the caller.
    /// </summary>
    internal void TerminateValidationCycle(long indicatorId)
    {
        SemaphoreSlimWait(indicatorId);

        try
        {
            HandleMissingThresholds(indicatorId, DateTimeOffset.UtcNow);
        }
        finally
        {
            SemaphoreSlimRelease(indicatorId);
        }
    }

    /// <summary>
    /// A null value gives a null threshold, which makes the journal close any open record. A value
    /// that Convert.ToDecimal cannot convert throws, and Validate catches it.
    /// </summary>
    private static ThresholdItem? ValidateInternal(object? value, ThresholdItem[] thresholds)
    {
        if (value == null)
        {
            return null;
        }

        var decimalValue = Convert.ToDecimal(value);

        return ThresholdService.Validate(decimalValue, thresholds);
    }

    /// <summary>
    /// Always writes the null threshold and closes the journal; the disabled notice goes out only
    /// when the last state sent was not false.
    /// </summary>
    private void HandleMissingThresholds(long indicatorId, DateTimeOffset timestamp)
    {
        thresholdIndicatorService.WriteNull(indicatorId, timestamp);
        indicatorValidationJournalService.CloseJournalRecord(indicatorId, timestamp);
        if (indicatorValidationStates.GetValueOrDefault(indicatorId, true))
        {
            indicatorValidationStates[indicatorId] = false;
            indicatorValidationStateNotifier.Register(new IndicatorValidationStateDto { IndicatorId = indicatorId, Enabled = false });
        }
    }

    /// <summary>
    /// ByMachineData reads program and subprogram records at the timestamp; ByActiveJob uses only
    /// the active job's version. Any other strategy gives null, which disables validation.
    /// </summary>
    private ProgramContext? GetProgramContext(WorkCenterItem workCenterItem, DateTimeOffset timestamp)
    {
        var workCenterId = workCenterItem.WorkCenterId;
        var channel = workCenterItem.MainChannel;

        if (workCenterItem.DetermineNcStrategy == RealTimeValidationDetermineNcStrategy.ByMachineData)
        {
            var programRecord = GetProgramRecord(workCenterId, channel, timestamp);
            if (programRecord == null) return null;

            var controlProgramVersionId = GetControlProgramVersionId(programRecord);
            if (controlProgramVersionId == null) return null;

            // When no subprogram record covers the timestamp, the context still builds with a null
            // subprogram and a null subprogram record.
            var subprogramRecord = GetSubprogramRecord(workCenterId, channel, timestamp);
            var subprogramId = subprogramRecord?.SubprogramId;
            if (subprogramRecord != null && subprogramId == null)
            {
                // There is one subprogram record as minimum because initialization
                // during driver registration. But the record may be without subprogram identifier.
                return null;
            }

            return new ProgramContext(controlProgramVersionId.Value, subprogramId, programRecord.RecordId,
                subprogramRecord?.RecordId);
        }

        if (workCenterItem.DetermineNcStrategy == RealTimeValidationDetermineNcStrategy.ByActiveJob)
        {
            var controlProgramVersionId = GetControlProgramVersionByActiveJob(workCenterId, channel);
            if (controlProgramVersionId == null) return null;

            // Only the version is set, so the journal compares the descriptor and version and
            // finds the other ids always null.
            return new ProgramContext(controlProgramVersionId.Value, default, default, default);
        }

        return null;
    }

    /// <summary>
    /// Takes the first record, in the order returned, whose start is at or before the timestamp and
    /// whose end is after it or missing. Example: start 10:00, end 10:05 matches 10:04 but not
    /// 10:05.
    /// </summary>
    private ProgramRecordContextModel? GetProgramRecord(long workCenterId, int channel, DateTimeOffset timestamp)
    {
        var programRecords = workCenterContextService.GetLastProgramRecords(workCenterId, channel);

        return programRecords
            .FirstOrDefault(record => record.StartDate <= timestamp && (record.EndDate == null || record.EndDate > timestamp));
    }

    /// <summary>
    /// When the record has no version of its own, the first suitable version is used; with no
    /// suitable versions, the result is null.
    /// </summary>
    private static long? GetControlProgramVersionId(ProgramRecordContextModel programRecord)
    {
        var controlProgramVersionId = programRecord.ControlProgramVersionId;
        if (controlProgramVersionId == null)
        {
            if (programRecord.SuitableControlProgramVersionIds.Length == 0) return null;
            
            controlProgramVersionId = programRecord.SuitableControlProgramVersionIds[0];
        }

        return controlProgramVersionId;
    }

    private SubprogramRecordContextModel? GetSubprogramRecord(long workCenterId, int channel, DateTimeOffset timestamp)
    {
        var subprogramRecords = workCenterContextService.GetLastSubprogramRecords(workCenterId, channel);

        return subprogramRecords
            .FirstOrDefault(record => record.StartDate <= timestamp && (record.EndDate == null || record.EndDate > timestamp));
    }

    /// <summary>
    /// Zero matching jobs give null. More than one matching job, or a job with more than one
    /// version id, makes SingleOrDefault throw, and Validate logs the error.
    /// </summary>
    private long? GetControlProgramVersionByActiveJob(long workCenterId, int channel)
    {
        var activeJobs = workCenterContextService.GetActiveJobs(workCenterId, channel);
        var activeJob = activeJobs
            .Where(job => job.ProductionType == ProductionType.Production)
            .Where(job => job.Status == JobStatus.InProgress && job.SecondaryStatus == SecondaryJobStatus.None)
            .SingleOrDefault();

        return activeJob?.ControlProgramVersionIds.SingleOrDefault();
    }
    
    private void SemaphoreSlimWait(long id)
    {
        var semaphore = indicatorSemaphores.GetOrAdd(id, new SemaphoreSlim(1, 1));
        // Blocks the calling thread until the indicator's previous call releases.
        semaphore.Wait();
    }
    
    private void SemaphoreSlimRelease(long id)
    {
        // Releases only when an entry exists; because entries are never removed, one always exists
        // after SemaphoreSlimWait.
        if (indicatorSemaphores.TryGetValue(id, out var semaphore))
        {
            semaphore.Release();
        }
    }
}
