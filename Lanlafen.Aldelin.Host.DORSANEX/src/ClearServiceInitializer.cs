/*
 * Ensures that an enabled ClearSetting exists for each entity type named in the predefined table,
 * seeding it with that entry's Days and MaxRecordCount. Settings already present for an EntityName
 * are left as they are, so later edits survive. OnStart reruns the same check, so types added to
 * the table later get a setting on the next start.
 */
using DORSANEX.Core.Cleaning;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ClearDataInitialization")]
public class ClearServiceInitializer : IDataInitializer
{
    #region Predefined data
    /// <summary>
    /// Keys are type names produced by nameof and are matched against ClearSetting.EntityName;
    /// every entry sets only Days, to 100.
    /// </summary>
    private static Dictionary<string, ClearSettingInputModel> predefined { get; } = new()
    {
        {nameof(MachineStatisticsEvent), new() {Days = 100} },
        {nameof(MessageEvent), new() {Days = 100} },
        {nameof(NCProgramEvent), new() {Days = 100} },
        {nameof(NCSubProgramEvent), new() {Days = 100} },
        {nameof(ControlProgramEventRecord), new() {Days = 100} },
        {nameof(DownloadProgramRecord), new() {Days = 100} },
        {nameof(DownloadSubProgramRecord), new() {Days = 100} },
        {nameof(EquipmentStateRecord), new() {Days = 100} },
        {nameof(EquipmentSwitchedOffStatisticRecord), new() {Days = 100} },
        {nameof(MachineModeRecord), new() {Days = 100} },
        {nameof(MachineStateRecord), new() {Days = 100} },
        {nameof(ProcessingProgramRecord), new() {Days = 100} },
        {nameof(ProductionConfirmRecord), new() {Days = 100} },
        {nameof(ServerStatusRecord), new() {Days = 100} },
        {nameof(SignalRecord), new() {Days = 100} },
        {nameof(SubProgramRecord), new() {Days = 100} },
        {nameof(IndicatorValidationRecord), new() {Days = 100} },
    };
    #endregion

    #region IDataInitializer implementation
    public void OnInitialize()
    {
        var existsEntityNames = Query.All<ClearSetting>().Select(x => x.EntityName).ToHashSet();

        foreach (var item in predefined)
        {
            if (!existsEntityNames.Contains(item.Key))
            {
                // The new record is bound to Session.Current through its constructor, and no other
                // reference to it is kept.
                var record = new ClearSetting(Session.Current);
                record.EntityName = item.Key;
                record.Days = item.Value.Days;
                record.MaxRecordCount = item.Value.MaxRecordCount;
                record.Enabled = true;
            }
        }
    }

    public void OnStart()
    {
        OnInitialize();
    }
    #endregion
}
