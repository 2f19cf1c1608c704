/*
 * Renames the old downtime autoclassification settings type to DowntimeAutoclassificationSettings.
 * It also renames the matching reference field on five owner types: department, enterprise,
 * equipment, equipment module and site. All six hints are added only while a table with the old
 * name still exists, so a database that has already been migrated gets no hints.
 */
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class DowntimeAutoclassificationUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        if (UpgradeUtils.TableExists(OldTableName)) {
            hints.Add(new RenameTypeHint(OldTableName, typeof(DowntimeAutoclassificationSettings)));
            hints.Add(new RenameFieldHint(typeof(DORSANEXDepartment), "AutoclassificationDowntimeSettings", "DowntimeAutoclassificationSettings"));
            hints.Add(new RenameFieldHint(typeof(Enterprise), "AutoclassificationDowntimeSettings", "DowntimeAutoclassificationSettings"));
            hints.Add(new RenameFieldHint(typeof(Equipment), "AutoclassificationDowntimeSettings", "DowntimeAutoclassificationSettings"));
            hints.Add(new RenameFieldHint(typeof(EquipmentModule), "AutoclassificationDowntimeSettings", "DowntimeAutoclassificationSettings"));
            hints.Add(new RenameFieldHint(typeof(Site), "AutoclassificationDowntimeSettings", "DowntimeAutoclassificationSettings"));
        }
    }

    /// <summary>
    /// The table name from before the rename; its presence is what marks the renames as still
    /// pending.
    /// </summary>
    private const string OldTableName = "AutoclassificationDowntimeSettings";
}
