/*
 * Adds a RemoveFieldHint for IndicatorValidationRecord's ProgramName and SubprogramName fields.
 * Each hint is added only when its column still exists, so the two are checked separately, and a
 * database that lacks one column still gets the other removed.
 */
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class RemoveIndicatorValidationRecordProgramFieldsUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        if (UpgradeUtils.ColumnExists(nameof(IndicatorValidationRecord), "ProgramName")) {
            hints.Add(new RemoveFieldHint(
                typeof(IndicatorValidationRecord),
                "ProgramName"));
        }

        if (UpgradeUtils.ColumnExists(nameof(IndicatorValidationRecord), "SubprogramName")) {
            hints.Add(new RemoveFieldHint(
                typeof(IndicatorValidationRecord),
                "SubprogramName"));
        }
    }
}
