/*
 * Adds one upgrade hint, after the base hints, stating that the field type of
 * ProductionOrder.Product has changed.
 */
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public class ProductionOrderConstraintsUpgradeHandler : DorsanexUpgradeHandlerExtension
    {
        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            base.AddUpgradeHints(hints);

            hints.Add(new ChangeFieldTypeHint(typeof(Lanlafen.Aldelin.Host.DORSANEX.Planning.ProductionOrder), nameof(Lanlafen.Aldelin.Host.DORSANEX.Planning.ProductionOrder.Product)));
        }
    }
}
