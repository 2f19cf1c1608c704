/*
 * Moves clear-journal settings out of the ClearJournalEntity table into ClearSetting entities
 * while the table's type is removed. The work runs in stages. The constructor decides once whether
 * the table exists. AddUpgradeHints asks for the type's removal. OnPrepare captures the old
 * database schema on its own connection. OnSchemaReady reads the old rows into a list using that
 * schema. OnUpgrade turns each row with a known type into a ClearSetting. If OnPrepare has not
 * run, OnSchemaReady skips reading, and if OnSchemaReady has not run, OnUpgrade finds an empty
 * list.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Sql;
using Lanlafen.Sql.Model;
using DORSANEX.Core.Cleaning;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class RemoveClearJournalEntityUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    /// <summary>
    /// The numbers are the stored Type codes and start at 1, so a stored 3 maps to NCProgramEvent.
    /// The member name becomes ClearSetting.EntityName, so renaming or reordering members changes
    /// what old rows map to.
    /// </summary>
    private enum ClearJournalType
    {
        MachineStatisticsEvent = 1,
        MessageEvent,
        NCProgramEvent,
        NCSubProgramEvent,
        ControlProgramEventRecord,
        DownloadProgramRecord,
        DownloadSubProgramRecord,
        EquipmentStateRecord,
        EquipmentSwitchedOffStatisticRecord,
        MachineModeRecord,
        MachineStateRecord,
        ProcessingProgramRecord,
        ProductionConfirmRecord,
        ServerStatusRecord,
        SignalRecord,
        SubProgramRecord,
        IndicatorValidationRecord
    }

    /// <summary>
    /// Fixed at construction. When the table is absent, every stage returns early.
    /// </summary>
    private readonly bool needUpgrade;
    /// <summary>
    /// Filled by OnSchemaReady and consumed by OnUpgrade. It holds one entry per old row,
    /// duplicates included.
    /// </summary>
    private readonly List<(int Type, int Days, int? MaxRecordCount, bool Enabled)> clearJournalSettings = new();
    /// <summary>
    /// Captured before the schema changes, so the select can still name the old table and columns.
    /// </summary>
    private Schema oldSchema;

    public RemoveClearJournalEntityUpgradeHandler()
    {
        if (UpgradeUtils.TableExists("ClearJournalEntity"))
        {
            needUpgrade = true;
        }
    }

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        if (!needUpgrade)
        {
            return;
        }

        hints.Add(new RemoveTypeHint("Lanlafen.Aldelin.Host.DORSANEX.ClearJournalEntity"));
    }

    public override void OnPrepare()
    {
        base.OnPrepare();
        if (!needUpgrade)
        {
            return;
        }

        var driver = UpgradeUtils.GetDriver();
        using (var connection = driver.CreateConnection())
        {
            connection.Open();
            oldSchema = driver.ExtractDefaultSchema(connection);
        }
    }

    public override void OnSchemaReady(UpgradeContext upgradeContext)
    {
        base.OnSchemaReady(upgradeContext);
        // Reading is skipped at the Final stage and when no old schema was captured.
        if (!needUpgrade || upgradeContext.Stage == UpgradeStage.Final || oldSchema == null)
        {
            return;
        }

        var session = Session.Current;
        var directly = session.Services.Get<Lanlafen.Orm.Services.DirectSqlAccessor>();
        var qb = session.Services.Get<Lanlafen.Orm.Services.QueryBuilder>();

        using (var cmd = directly.CreateCommand())
        {
            // The column order here fixes the reader indices 0 to 3 used below.
            cmd.CommandText = UpgradeUtils.BuildSelectCommand(oldSchema, qb, "ClearJournalEntity", "Type", "Days", "MaxRecordCount", "Enabled");
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    int type = reader.GetInt32(0);
                    int days = reader.GetInt32(1);
                    // Only MaxRecordCount is read as nullable. Type, Days and Enabled are read
                    // without a null check.
                    int? maxRecordCount = reader.GetFieldValueOrDefault<int?>(2);
                    bool enabled = reader.GetBoolean(3);
                    clearJournalSettings.Add((type, days, maxRecordCount, enabled));
                }
            }
        }
    }

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
        base.OnUpgrade(upgradeContext);
        if (!needUpgrade)
        {
            return;
        }

        foreach (var clearSetting in clearJournalSettings)
        {
            int type = clearSetting.Type;
            int days = clearSetting.Days;
            int? maxRecordCount = clearSetting.MaxRecordCount;
            bool enabled = clearSetting.Enabled;
            // Codes outside 1 to 17, such as 0 or 18, are dropped and get no ClearSetting.
            if (!Enum.IsDefined(typeof(ClearJournalType), type))
            {
                continue;
            }

            string entityName = ((ClearJournalType)type).ToString();
            // A new entity is created in the current session for every kept row. Two old rows with
            // the same type produce two ClearSettings.
            var clearSettingEntity = new ClearSetting(Session.Current);
            clearSettingEntity.EntityName = entityName;
            clearSettingEntity.Days = days;
            clearSettingEntity.MaxRecordCount = maxRecordCount;
            clearSettingEntity.Enabled = enabled;
        }
    }
}
