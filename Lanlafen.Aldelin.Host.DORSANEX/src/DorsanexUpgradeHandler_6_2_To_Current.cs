using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Класс, отвечающий за процесс обновления базы данных с версии 6.2 на следующую
    /// </summary>
    public class DorsanexUpgradeHandler_6_2_To_Current : DorsanexUpgradeHandler
    {
        /// <inheritdoc/>
        public override System.Version OldVersion => new System.Version(6, 2);

        /// <inheritdoc/>
        public override Type[] Extensions => new Type[]
        {
            typeof(RemoveReferenceBookCompositeProductUpgradeHandler),
            typeof(Upgrade.Extensions.WorkOrderConstraintsUpgradeHandler),
            typeof(Upgrade.Extensions.ComponentSupplyingTypeUpgradeHandler),
            typeof(Upgrade.Extensions.ProductionOrderNameUpgradeHandler),
            typeof(Upgrade.Extensions.DefectListNullableNameUpgradeHandler),
            typeof(RemoveParameterMinMaxFieldsUpgradeHandler),
            typeof(HistoryItemUpgradeHandler),
        }; 
    }
}
