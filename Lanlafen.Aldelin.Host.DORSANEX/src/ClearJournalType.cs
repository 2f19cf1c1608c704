/*
 * Lists the journal kinds that clearing can target, each tagged with an LRKey whose argument
 * repeats the member's name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Numbering starts at 1 and runs to 17 without gaps, so the default value 0 matches no member.
    /// </summary>
    public enum ClearJournalType
    {

        [LRKey("MachineStatisticsEvent")]
        MachineStatisticsEvent = 1,

        [LRKey("MessageEvent")]
        MessageEvent = 2,

        [LRKey("NCProgramEvent")]
        NCProgramEvent = 3,

        [LRKey("NCSubProgramEvent")]
        NCSubProgramEvent = 4,

        [LRKey("ControlProgramEventRecord")]
        ControlProgramEventRecord = 5,

        [LRKey("DownloadProgramRecord")]
        DownloadProgramRecord = 6,

        [LRKey("DownloadSubProgramRecord")]
        DownloadSubProgramRecord = 7,

        [LRKey("EquipmentStateRecord")]
        EquipmentStateRecord = 8,

        [LRKey("EquipmentSwitchedOffStatisticRecord")]
        EquipmentSwitchedOffStatisticRecord = 9,

        [LRKey("MachineModeRecord")]
        MachineModeRecord = 10,

        [LRKey("MachineStateRecord")]
        MachineStateRecord = 11,

        [LRKey("ProcessingProgramRecord")]
        ProcessingProgramRecord = 12,

        [LRKey("ProductionConfirmRecord")]
        ProductionConfirmRecord = 13,

        [LRKey("ServerStatusRecord")]
        ServerStatusRecord = 14,

        [LRKey("SignalRecord")]
        SignalRecord = 15,

        [LRKey("SubProgramRecord")]
        SubProgramRecord = 16,
        
        /// <summary>
        /// ClearJournalsTask reads entries with this type, and the status maps use it as their key,
        /// so each value must stay distinct.
        /// </summary>
        [LRKey("IndicatorValidationRecord")]
        IndicatorValidationRecord = 17,
    }
}
