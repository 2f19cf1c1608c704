using System;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DorsanexUpgradeHandler_6_1_To_Current : DorsanexUpgradeHandler
    {
        public override System.Version OldVersion => new System.Version(6, 1, 0, 0);

        /// <summary>
        /// Builds a new array on each read of the property.
        /// </summary>
        public override Type[] Extensions => new[]
        {
            typeof(RemoveReferenceBookCompositeProductUpgradeHandler),
            typeof(WorkOrderConstraintsUpgradeHandler),
            typeof(ProductionOrderConstraintsUpgradeHandler),
            typeof(Remove3DModelUnusedFieldsUpgradeHandler),
            typeof(DecimalFieldsPrecisionUpgradeHandler),
            typeof(JobStructureUpgradeHandler),
            typeof(ChangeClearJournalTypeFieldHandler),
            typeof(RemoveEventIdentifierHandler),
            typeof(ComponentSupplyingTypeUpgradeHandler),
            typeof(ProductionOrderNameUpgradeHandler),
        };
    }
}
