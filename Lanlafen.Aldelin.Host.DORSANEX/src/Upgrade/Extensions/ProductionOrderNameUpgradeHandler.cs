/*
 * Fills missing production order names after a Name column is introduced. The constructor sets
 * needUpgrade when ProductionOrder has no Name column yet, and OnUpgrade then gives each order
 * with a null Name a default built from its Id.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class ProductionOrderNameUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private bool needUpgrade;

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
        base.OnUpgrade(upgradeContext);
        if (!needUpgrade) {
            return;
        }

        // For example, the order with Id 42 and a null Name becomes "Production order #42".
        Query.All<ProductionOrder>()
            .Where(o => o.Name == null)
            .Set(o => o.Name, o => "Production order #" + o.Id)
            .Update();
    }

    public ProductionOrderNameUpgradeHandler()
    {
        needUpgrade = !UpgradeUtils.ColumnExists(nameof(ProductionOrder), nameof(ProductionOrder.Name));
    }
}
