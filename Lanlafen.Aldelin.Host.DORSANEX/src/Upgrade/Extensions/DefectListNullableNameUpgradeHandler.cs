/*
 * Adds a hint that DefectList.Name changes type. During the upgrade, it replaces every null Name
 * with an empty string in one bulk update. Neither step checks the schema first, so both run on
 * every upgrade.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class DefectListNullableNameUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        hints.Add(new ChangeFieldTypeHint(typeof(DefectList), nameof(DefectList.Name)));
    }

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
        base.OnUpgrade(upgradeContext);
        Query.All<DefectList>().Where(x => x.Name == null).Set(c => c.Name, c => string.Empty).Update();
    }
}
