/*
 * Drops two stored columns of ReferenceBookOfThreeDModel by adding RemoveFieldHint entries. The
 * entries are added only after the base hints.
 */
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public class Remove3DModelUnusedFieldsUpgradeHandler : DorsanexUpgradeHandlerExtension
    {
        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            base.AddUpgradeHints(hints);

            // Each hint is added only while its column still exists, so on a database that no
            // longer has them the handler adds nothing.
            if (UpgradeUtils.ColumnExists("ReferenceBookOfThreeDModel", "CorrectedModelJson"))
            {
                hints.Add(new RemoveFieldHint(typeof(ReferenceBookOfThreeDModel), "CorrectedModelJson"));
            }
            if (UpgradeUtils.ColumnExists("ReferenceBookOfThreeDModel", "UseOriginalModelFile"))
            {
                hints.Add(new RemoveFieldHint(typeof(ReferenceBookOfThreeDModel), "UseOriginalModelFile"));
            }
        }
    }
}
