using System;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Класс, отвечающий за процесс обновления базы данных с версии 6.3 на следующую
    /// </summary>
    public class DorsanexUpgradeHandler_6_3_To_Current : DorsanexUpgradeHandler
    {
        /// <inheritdoc/>
        public override System.Version OldVersion => new System.Version(6, 3);

        /// <inheritdoc/>
        public override Type[] Extensions => new Type[]
        {
            typeof(RemoveParameterMinMaxFieldsUpgradeHandler),
            typeof(HistoryItemUpgradeHandler),
            typeof(RemoveIndicatorValidationRecordProgramFieldsUpgradeHandler),
            typeof(DowntimeAutoclassificationUpgradeHandler),
            typeof(RemoveLocalizationFromControlProgramParameterNameFieldUpgradeHandler),
            typeof(RemoveLocalizationFromControlProgramParametersSetNameFieldUpgradeHandler),
            typeof(RemoveNominalValueFieldUpgradeHandler),
            typeof(RemoveClearJournalEntityUpgradeHandler)
        };
    }
}
