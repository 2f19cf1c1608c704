/*
 * When the ReferenceBookCompositeProduct table still exists, asks the upgrade to drop
 * ProductVersion's CompositeProducts field and to remove that type by its full name. Without the
 * table, it adds no hints.
 */
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class RemoveReferenceBookCompositeProductUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        if (UpgradeUtils.TableExists("ReferenceBookCompositeProduct")) {
            hints.Add(new RemoveFieldHint(typeof(ProductVersion), "CompositeProducts"));
            hints.Add(new RemoveTypeHint("Lanlafen.Aldelin.Host.DORSANEX.ReferenceBookCompositeProduct"));
        }
    }
}
