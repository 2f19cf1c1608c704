/*
 * Default clearing settings for each journal type, all keeping 100 days with no record limit and
 * clearing turned off.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

internal static class PredefineClearJournals
{
    /// <summary>
    /// There are seventeen entries, one per listed ClearJournalType, each an input model left at
    /// its defaults apart from Days. Id is 0, MaxRecordCount is null and Enabled is false, so every
    /// entry passes the factory's checks (100 lies within 1..737400, and a null limit is not below
    /// 1). The dictionary and its models are single static instances shared by every caller, so
    /// changing an entry changes it for all readers. A type missing from this dictionary gets no
    /// default here.
    /// </summary>
    public static IDictionary<ClearJournalType, ClearJournalInputModel> Predefined { get; } =
        new Dictionary<ClearJournalType, ClearJournalInputModel>
        {
            { ClearJournalType.MachineStatisticsEvent, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.MessageEvent, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.NCProgramEvent, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.NCSubProgramEvent, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.ControlProgramEventRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.DownloadProgramRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.DownloadSubProgramRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.EquipmentStateRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.EquipmentSwitchedOffStatisticRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.MachineModeRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.MachineStateRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.ProcessingProgramRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.ProductionConfirmRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.ServerStatusRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.SignalRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.SubProgramRecord, new ClearJournalInputModel { Days = 100 } },
            { ClearJournalType.IndicatorValidationRecord, new ClearJournalInputModel { Days = 100 } },
        };
}
