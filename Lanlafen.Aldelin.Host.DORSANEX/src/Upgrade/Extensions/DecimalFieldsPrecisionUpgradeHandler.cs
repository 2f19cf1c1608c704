/*
 * Registers a ChangeFieldTypeHint for sixteen quantity-like fields across the domain entities,
 * asking the upgrade to change the type of each listed field. Unlike
 * ChangeClearJournalTypeFieldHandler, it has no condition and no data step, so each call to
 * AddUpgradeHints adds the same hints. ProductionJob contributes two fields,
 * ProductionConfirmRecord and QuantityField three each, and every other type one.
 */
using System.Collections.Generic;
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public class DecimalFieldsPrecisionUpgradeHandler : DorsanexUpgradeHandlerExtension
    {

        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            // Base hints are added before the field-type hints.
            base.AddUpgradeHints(hints);
            hints.Add(new ChangeFieldTypeHint(typeof(Defect), nameof (Defect.Quantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(Equipment), nameof (Equipment.NormativeReleaseDiscreteness)));
            hints.Add(new ChangeFieldTypeHint(typeof(JobComponentReservation), nameof (JobComponentReservation.Quantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(ProductionJob), nameof (ProductionJob.PlannedCount)));
            hints.Add(new ChangeFieldTypeHint(typeof(ProductionConfirmRecord), nameof (ProductionConfirmRecord.AcceptedQuantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(ProductionConfirmRecord), nameof (ProductionConfirmRecord.UnknownQuantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(ProductionConfirmRecord), nameof (ProductionConfirmRecord.RejectedQuantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(ComponentConsumption), nameof (ComponentConsumption.Quantity)));
            // QuantityField gets three hints, one each for Accepted, Undefined and Rejected.
            hints.Add(new ChangeFieldTypeHint(typeof(QuantityField), nameof (QuantityField.Accepted)));
            hints.Add(new ChangeFieldTypeHint(typeof(QuantityField), nameof (QuantityField.Undefined)));
            hints.Add(new ChangeFieldTypeHint(typeof(QuantityField), nameof (QuantityField.Rejected)));
            hints.Add(new ChangeFieldTypeHint(typeof(ShiftTargetItem), nameof (ShiftTargetItem.Quantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(TechnologyComponent), nameof (TechnologyComponent.Quantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(JobCycleRun), nameof (JobCycleRun.Quantity)));
            // ProductionJob's second field, with its own hint separate from PlannedCount.
            hints.Add(new ChangeFieldTypeHint(typeof(ProductionJob), nameof (ProductionJob.ActualQuantity)));
            hints.Add(new ChangeFieldTypeHint(typeof(OperatorEquipmentJobOutput), nameof (OperatorEquipmentJobOutput.Quantity)));
        }
    }
}
