/*
 * Renames the stored MasterRegistration type and its Master-named fields to the
 * ForemanShift/Foreman names. The hints are added only while the stored model still has a type
 * named MasterRegistration, so a database that has already been renamed receives none.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Model.Stored;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.DORSANEX.WorkCenterMonitoring;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public sealed class RenameMasterToForemanUpgradeHandler : DorsanexUpgradeHandlerExtension
    {
        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            base.AddUpgradeHints(hints);
            var hasMasterRegistration = UpgradeContext.Current.ExtractedDomainModel.Types
                .Any(type => type.UnderlyingType == "Lanlafen.Aldelin.Host.DORSANEX.MasterRegistration");

            if(hasMasterRegistration == false)
                return;

            // The old names are spelled "Comfirm" and the new ones "Confirm"; changing the old
            // string would point the hint at a field name that differs from the one written here.
            hints.Add(new RenameFieldHint(typeof(Equipment), "MasterMustComfirmIncompleteJobClose", "ForemanMustConfirmIncompleteJobClose"));
            hints.Add(new RenameFieldHint(typeof(Equipment), "MasterMustComfirmDisorderedJobStart", "ForemanMustConfirmDisorderedJobStart"));

            // First throws if the stored model has no type named Equipment; this optional field is
            // renamed only when it is present.
            var equipment = UpgradeContext.Current.ExtractedDomainModel.Types.First(x => x.Name == "Equipment");
            if (equipment.Fields.Any(x => x.Name == "AllowMultipleMasterRegistrations"))
                hints.Add(new RenameFieldHint(typeof(Equipment), "AllowMultipleMasterRegistrations", "AllowMultipleForemanShifts"));

            // The field hints below are keyed by the new type ForemanShift, so they follow this
            // type rename.
            hints.Add(new RenameTypeHint("Lanlafen.Aldelin.Host.DORSANEX.MasterRegistration", typeof(ForemanShift)));
            hints.Add(new RenameFieldHint(typeof(ForemanShift), "Master", "Foreman"));
            hints.Add(new RenameFieldHint(typeof(ForemanShift), "AssignedBy", "OpenedBy"));
            hints.Add(new RenameFieldHint(typeof(ForemanShift), "UnassignedBy", "ClosedBy"));
            hints.Add(new RenameFieldHint(typeof(ForemanShift), "Equipment", "WorkCenter"));
        }
    }
}
