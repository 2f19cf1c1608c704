/*
 * For each incoming indicator value, checks four things in order: validation is enabled for the
 * indicator's work center, the work center is Working at the value's timestamp, a program context
 * can be resolved, and thresholds exist for it. If any check fails, the validation cycle ends: a
 * null threshold is written, the journal record is closed, and a disabled state is published.
 * Otherwise the thresholds are written, the threshold matching the value is chosen, and the
 * journal is updated. Enabled and disabled states are published only when they change, and
 * exceptions are logged rather than rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class IndicatorValidationService
{
    private readonly WorkCenterStateRegister workCenterStateRegister;
    private readonly IndicatorToWorkCenterCache indicatorToWorkCenterCache;
    private readonly IndicatorToParameterCache indicatorToParameterCache;
    private readonly ThresholdIndicatorService thresholdIndicatorService;
    private readonly IndicatorValidationJournalService indicatorValidationJournalService;
    private readonly IndicatorValidationStateNotifier indicatorValidationStateNotifier;
    private readonly ILogger<IndicatorValidationService> logger;
    /// <summary>
    /// Last published enabled flag per indicator. Validate seeds false and termination seeds true,
    /// so the first call of either kind for an indicator always publishes.
    /// </summary>
    private readonly ConcurrentDictionary<long, bool> indicatorValidationStates = new();
        
    public IndicatorValidationService(
        WorkCenterStateRegister workCenterStateRegister,
        IndicatorToWorkCenterCache indicatorToWorkCenterCache,
        IndicatorToParameterCache indicatorToParameterCache,
        ThresholdIndicatorService thresholdIndicatorService,
        IndicatorValidationJournalService indicatorValidationJournalService,
        IndicatorValidationStateNotifier indicatorValidationStateNotifier,
        ILogger<IndicatorValidationService> logger)
    {
        this.workCenterStateRegister = workCenterStateRegister;
        this.indicatorToWorkCenterCache = indicatorToWorkCenterCache;
        this.indicatorToParameterCache = indicatorToParameterCache;
        this.thresholdIndicatorService = thresholdIndicatorService;
        this.indicatorValidationJournalService = indicatorValidationJournalService;
        this.indicatorValidationStateNotifier = indicatorValidationStateNotifier;
        this.logger = logger;
    }

    public void Validate(IndicatorValueInfo indicatorValueInfo)
    {
        var indicatorId = indicatorValueInfo.IndicatorId;
        try
        {
            var value = indicatorValueInfo.Value;
            // Every check and write uses the value's own timestamp, not the current time.
            var timestamp = value.TimeStamp;
            var workCenterItem = indicatorToWorkCenterCache.Get(indicatorId);
            if ((workCenterItem == null) || !workCenterItem.EnableValidation)
            {
                TerminateValidationCycle(indicatorId, timestamp);
                return;
            }

            var workCenterId = workCenterItem.WorkCenterId;
            var channel = workCenterItem.MainChannel;
            var workCenterState = workCenterStateRegister.GetWorkCenterState(workCenterId, timestamp);
            if (workCenterState.MachineStateType != MachineStateType.Working)
            {
                TerminateValidationCycle(indicatorId, timestamp);
                return;
            }

            if (!TryGetProgramContext(workCenterItem, timestamp, out var programContext))
            {
                TerminateValidationCycle(indicatorId, timestamp);
                return;
            }

            // The record ids are discarded here because thresholds depend only on the version and
            // the subprogram.
            var (controlProgramVersionId, subprogramId, _, _) = programContext;
            var thresholdItems = this.indicatorToParameterCache
                .Get(indicatorId, workCenterId, controlProgramVersionId, subprogramId);
            if (thresholdItems.Length == 0)
            {
                TerminateValidationCycle(indicatorId, timestamp);
                return;
            }
            thresholdIndicatorService.Write(indicatorId, timestamp, thresholdItems);
            // A null value gives a null threshold, so the journal closes the open record while the
            // state stays enabled.
            var threshold = ValidateInternal(value.Value, thresholdItems);

            indicatorValidationStates.TryAdd(indicatorId, false);
            if (!indicatorValidationStates[indicatorId])
            {
                indicatorValidationStates[indicatorId] = true;
                indicatorValidationStateNotifier.Register(new IndicatorValidationStateDto { IndicatorId = indicatorId, Enabled = true});
            }

            indicatorValidationJournalService.CreateOrUpdateJournalRecord(
                workCenterItem.DriverIdentifier,
                channel,
                programContext,
                indicatorId,
                timestamp,
                threshold);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Indicator validation error");
        }
    }


    /// <summary>
    /// Uses the current UTC time and logs any exception instead of throwing it.
    /// </summary>
    public void TerminateValidationCycle(long indicatorId)
    {
        try
        {
            var timestamp = DateTimeOffset.UtcNow;
            TerminateValidationCycle(indicatorId, timestamp);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Indicator validation cycle termination error");
        }
    }
    /// <summary>
    /// The journal close does nothing when no record is open; the disabled state is published only
    /// on a change from enabled.
    /// </summary>
    private void TerminateValidationCycle(long indicatorId, DateTimeOffset timestamp)
    {
        this.thresholdIndicatorService.WriteNull(indicatorId, timestamp);
        indicatorValidationJournalService.CloseJournalRecord(indicatorId, timestamp);
        indicatorValidationStates.TryAdd(indicatorId, true);
        if (indicatorValidationStates[indicatorId])
        {
            indicatorValidationStates[indicatorId] = false;
            indicatorValidationStateNotifier.Register(new IndicatorValidationStateDto { IndicatorId = indicatorId, Enabled = false});
        }
    }

    /// <summary>
    /// A value Convert.ToDecimal cannot convert throws, and Validate's catch logs it.
    /// </summary>
    private static ThresholdItem ValidateInternal(object? value, ThresholdItem[] thresholds)
    {
        return value == null ? null : ThresholdService.Validate(Convert.ToDecimal(value), thresholds);
    }

    /// <summary>
    /// ByControlProgramNumber needs a control program with a resolvable version, and an active
    /// subprogram must carry an id; for example, a subprogram with a null SubprogramId fails.
    /// ByActiveJob needs exactly one job program version and leaves the other ids null. Any other
    /// strategy fails.
    /// </summary>
    private bool TryGetProgramContext(
        IndicatorToWorkCenterItem workCenterItem,
        DateTimeOffset timestamp,
        [NotNullWhen(true)] out ProgramContext? programContext)
    {
        programContext = null;
        var workCenterId = workCenterItem.WorkCenterId;
        var channel = workCenterItem.MainChannel;
        var channelState = workCenterStateRegister.GetChannelState(workCenterId, channel, timestamp);
        if (workCenterItem.DetermineNcStrategy == RealTimeValidationDetermineNcStrategy.ByControlProgramNumber)
        {
            if ((channelState.ControlProgram == null) || !TryGetControlProgramVersionId(channelState.ControlProgram, out var controlProgramVersionId))
                return false;

            if ((channelState.Subprogram != null) && !channelState.Subprogram.SubprogramId.HasValue)
                return false;
            programContext = new ProgramContext(
                controlProgramVersionId.Value,
                channelState.Subprogram?.SubprogramId,
                channelState.ControlProgram.RecordId,
                channelState.Subprogram?.RecordId);
        }
        else if (workCenterItem.DetermineNcStrategy == RealTimeValidationDetermineNcStrategy.ByActiveJob)
        {
            if (channelState.JobProgramVersionIds is { Length: 1 })
            {
                programContext = new ProgramContext(
                    ControlProgramVersionId: channelState.JobProgramVersionIds.First(),
                    SubprogramId: null, ProgramRecordId: null, SubprogramRecordId: null);
            }
        }

        return programContext != null;
    }

    private static bool TryGetControlProgramVersionId(
        ControlProgramState program,
        [NotNullWhen(true)] out long? controlProgramVersionId)
    {
        // The explicit VersionId wins; otherwise the first suitable version is used, so null with
        // [12, 15] gives 12.
        controlProgramVersionId = program.VersionId ??
            (program.SuitableVersionIds.Length == 0 ? null : program.SuitableVersionIds[0]);
        return controlProgramVersionId.HasValue;
    }
}
