/*
 * On every upgrade, registers a ChangeFieldTypeHint for five WorkOrder fields: Name,
 * ProductionOrder, ProductVersion, TechnologyVersion and DependentWorkOrder. It does not check the
 * current schema first, and the upgrade treats type changes of those fields as expected.
 */
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class WorkOrderConstraintsUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
        hints.Add(new ChangeFieldTypeHint(typeof(WorkOrder), nameof(WorkOrder.Name)));
        hints.Add(new ChangeFieldTypeHint(typeof(WorkOrder), nameof(WorkOrder.ProductionOrder)));
        hints.Add(new ChangeFieldTypeHint(typeof(WorkOrder), nameof(WorkOrder.ProductVersion)));
        hints.Add(new ChangeFieldTypeHint(typeof(WorkOrder), nameof(WorkOrder.TechnologyVersion)));
        hints.Add(new ChangeFieldTypeHint(typeof(WorkOrder), nameof(WorkOrder.DependentWorkOrder)));
    }
}
