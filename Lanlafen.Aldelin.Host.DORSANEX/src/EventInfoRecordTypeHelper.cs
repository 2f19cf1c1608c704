/*
 * Maps a record type's simple class name, given as text, to the matching .NET Type, so a caller
 * can pick a concrete event-info or record model by name.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class EventInfoRecordTypeHelper
{
    /// <summary>
    /// Matching is exact and case-sensitive against the nameof values. "MessageEventModel" yields
    /// typeof(MessageEventModel), while "messageEventModel", a namespace-qualified name or any
    /// unlisted name falls to the discard arm and returns null. A null recordName matches no
    /// constant pattern and also returns null, so callers must check the result for null.
    /// </summary>
    public static Type GetEventInfoRecordType(string recordName)
    {
        return recordName switch
        {
            nameof(MachineModeRecordModel) => typeof(MachineModeRecordModel),
            nameof(MachineStateEventModel) => typeof(MachineStateEventModel),
            nameof(MessageEventModel) => typeof(MessageEventModel),
            nameof(ProcessingProgramEventModel) => typeof(ProcessingProgramEventModel),
            nameof(ProcessingProgramRecordModel) => typeof(ProcessingProgramRecordModel),
            nameof(ProductionConfirmRecordModel) => typeof(ProductionConfirmRecordModel),
            nameof(SubProgramRecordModel) => typeof(SubProgramRecordModel),
            nameof(MessageLoggingEventModel) => typeof(MessageLoggingEventModel),
            nameof(PercentageProductiveTimeProcessingProgramRecordModel) => typeof(PercentageProductiveTimeProcessingProgramRecordModel),
            nameof(DownloadProgramRecordModel) => typeof(DownloadProgramRecordModel),
            nameof(IndicatorValidationEventInfo) => typeof(IndicatorValidationEventInfo),
            nameof(DonwtimeReasonForSignal) => typeof(DonwtimeReasonForSignal),
            nameof(WorkCenterScheduleStateChanged) => typeof(WorkCenterScheduleStateChanged),
            nameof(MaintenanceForSignal) => typeof(MaintenanceForSignal),
            nameof(ProductionJobForSignal) => typeof(ProductionJobForSignal),
            _ => null
        };
    }
}
