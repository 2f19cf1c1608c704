/*
 * Routes data-retention clean-up requests by entity name to a shared core cleaner and supplies
 * display names for the same entity set. Clear picks, for each known entity, a query root, an age
 * filter against the cut-off, a sort key and, for most entities, a grouping key such as a driver
 * identifier or an equipment reference. GetLocalizedName maps the same names to translation keys.
 * Both methods read the cleaner and localization service that the constructor stores, so an
 * instance is usable straight after construction.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Implements IServiceCleaner; the entity names it accepts are the nameof values of its record
    /// types, so renaming a record type changes the string a caller must pass.
    /// </summary>
    public class HostCleaner : IServiceCleaner
    {
        /// <summary>
        /// Returns the int produced by the core cleaner for the chosen entity; toDate is the
        /// exclusive cut-off and maxRecordsCount is forwarded unchanged, including null.
        /// </summary>
        public int Clear(string entityName, DateTimeOffset toDate, int? maxRecordsCount)
        {
            // Each case returns directly, so only an unmatched name falls through to the throw
            // below.
            switch (entityName)
            {
                case nameof(MachineStatisticsEvent):
                    // Arguments in order: a factory building the base query from a session, the
                    // predicate selecting records older than toDate, the sort key, the group key,
                    // and a builder that narrows a query to one group and orders it by ascending
                    // time. The comparison is strict, so a record stamped exactly at toDate does
                    // not match.
                    return cleaner.ClearEntityGrouped<MachineStatisticsEvent, Guid, DateTimeOffset>(session => session.Query.All<MachineStatisticsEvent>(), x => x.TimeStamp < toDate, x => x.TimeStamp, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.TimeStamp), maxRecordsCount);
                case nameof(NCProgramEvent):
                    return cleaner.ClearEntityGrouped<NCProgramEvent, Guid, DateTimeOffset>(session => session.Query.All<NCProgramEvent>(), x => x.TimeStamp < toDate, x => x.TimeStamp, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.TimeStamp), maxRecordsCount);
                case nameof(NCSubProgramEvent):
                    return cleaner.ClearEntityGrouped<NCSubProgramEvent, Guid, DateTimeOffset>(session => session.Query.All<NCSubProgramEvent>(), x => x.TimeStamp < toDate, x => x.TimeStamp, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.TimeStamp), maxRecordsCount);
                case nameof(MessageEvent):
                    return cleaner.ClearEntityGrouped<MessageEvent, Guid, DateTimeOffset>(session => session.Query.All<MessageEvent>(), x => x.TimeStamp < toDate, x => x.TimeStamp, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.TimeStamp), maxRecordsCount);
                case nameof(ControlProgramEventRecord):
                    return cleaner.ClearEntityGrouped<ControlProgramEventRecord, Guid, DateTimeOffset>(session => session.Query.All<ControlProgramEventRecord>(), x => x.TimeStamp < toDate, x => x.TimeStamp, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.TimeStamp), maxRecordsCount);
                case nameof(DownloadProgramRecord):
                    // The two download record types expose Timestamp rather than TimeStamp, so
                    // their filter, sort and per-group ordering use that property.
                    return cleaner.ClearEntityGrouped<DownloadProgramRecord, Guid, DateTimeOffset>(session => session.Query.All<DownloadProgramRecord>(), x => x.Timestamp < toDate, x => x.Timestamp, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.Timestamp), maxRecordsCount);
                case nameof(DownloadSubProgramRecord):
                    return cleaner.ClearEntityGrouped<DownloadSubProgramRecord, Guid, DateTimeOffset>(session => session.Query.All<DownloadSubProgramRecord>(), x => x.Timestamp < toDate, x => x.Timestamp, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.Timestamp), maxRecordsCount);
                case nameof(EquipmentStateRecord):
                    // Grouped by the Equipment reference rather than a Guid, so the per-group
                    // builder compares whole Equipment values with ==.
                    return cleaner.ClearEntityGrouped<EquipmentStateRecord, Equipment, DateTimeOffset>(session => session.Query.All<EquipmentStateRecord>(), x => x.StartDate < toDate, x => x.StartDate, x => x.Equipment, (query, equipment) => query.Where(ev => ev.Equipment == equipment).OrderBy(x => x.StartDate), maxRecordsCount);

                case nameof(EquipmentSwitchedOffStatisticRecord):
                    // The age filter and sort key read this record's own CreatedOn, of type
                    // DateTime, while grouping and per-group ordering go through the related
                    // Record. Comparing a DateTime to the DateTimeOffset toDate relies on C#'s
                    // implicit DateTime-to-DateTimeOffset conversion, which interprets the value
                    // according to its Kind.
                    return cleaner.ClearEntityGrouped<EquipmentSwitchedOffStatisticRecord, Equipment, DateTime>(session => session.Query.All<EquipmentSwitchedOffStatisticRecord>(), x => x.CreatedOn < toDate, x => x.CreatedOn, x => x.Record.Equipment, (query, equipment) => query.Where(ev => ev.Record.Equipment == equipment).OrderBy(x => x.Record.CreatedOn), maxRecordsCount);
                case nameof(MachineModeRecord):
                    return cleaner.ClearEntityGrouped<MachineModeRecord, Guid, DateTimeOffset>(session => session.Query.All<MachineModeRecord>(), x => x.StartDate < toDate, x => x.StartDate, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.StartDate), maxRecordsCount);
                case nameof(MachineStateRecord):
                    return cleaner.ClearEntityGrouped<MachineStateRecord, Guid, DateTimeOffset>(session => session.Query.All<MachineStateRecord>(), x => x.StartDate < toDate, x => x.StartDate, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.StartDate), maxRecordsCount);
                case nameof(ProcessingProgramRecord):
                    return cleaner.ClearEntityGrouped<ProcessingProgramRecord, Guid, DateTimeOffset>(session => session.Query.All<ProcessingProgramRecord>(), x => x.StartDate < toDate, x => x.StartDate, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.StartDate), maxRecordsCount);
                case nameof(ProductionConfirmRecord):
                    // Another Equipment-grouped case, keyed on TimeStamp like the event types.
                    return cleaner.ClearEntityGrouped<ProductionConfirmRecord, Equipment, DateTimeOffset>(session => session.Query.All<ProductionConfirmRecord>(), x => x.TimeStamp < toDate, x => x.TimeStamp, x => x.Equipment, (query, equipment) => query.Where(ev => ev.Equipment == equipment).OrderBy(x => x.TimeStamp), maxRecordsCount);
                case nameof(SignalRecord):
                    // The time field here is named Date; otherwise identical to the driver-grouped
                    // cases.
                    return cleaner.ClearEntityGrouped<SignalRecord, Guid, DateTimeOffset>(session => session.Query.All<SignalRecord>(), x => x.Date < toDate, x => x.Date, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.Date), maxRecordsCount);
                case nameof(SubProgramRecord):
                    return cleaner.ClearEntityGrouped<SubProgramRecord, Guid, DateTimeOffset>(session => session.Query.All<SubProgramRecord>(), x => x.StartDate < toDate, x => x.StartDate, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.StartDate), maxRecordsCount);

                case nameof(IndicatorValidationRecord):
                    // Driver-grouped by StartDate like the other interval-style records.
                    return cleaner.ClearEntityGrouped<IndicatorValidationRecord, Guid, DateTimeOffset>(session => session.Query.All<IndicatorValidationRecord>(), x => x.StartDate < toDate, x => x.StartDate, x => x.DriverIdentifier, (query, driverIdentifier) => query.Where(ev => ev.DriverIdentifier == driverIdentifier).OrderBy(x => x.StartDate), maxRecordsCount);
                case nameof(ServerStatusRecord):
                    // The only entity without a grouping key; ClearEntity receives just the query
                    // factory, age filter, sort key and cap.
                    return cleaner.ClearEntity<ServerStatusRecord, DateTimeOffset>(session => session.Query.All<ServerStatusRecord>(), x => x.StartDate < toDate, x => x.StartDate, maxRecordsCount);
            }

            // An unrecognised entity name, including null, ends here as NotImplementedException
            // rather than returning zero.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Supplies no default retention settings for these entities.
        /// </summary>
        public DefaultClearSetting[] GetDefaultSettings()
        {
            // Array.Empty returns a shared empty array instead of allocating a new one on each
            // call.
            return Array.Empty<DefaultClearSetting>();
        }

        /// <summary>
        /// Covers the same set of names as Clear, listed in a slightly different order.
        /// </summary>
        public string GetLocalizedName(string entityName)
        {
            // Each known name maps to a "title_" translation key; any other value, null included,
            // is returned unchanged instead of raising an error as Clear does.
            return entityName switch
            {
                nameof(MachineStatisticsEvent) => localization.Translate("title_machineStatisticsEvent"),
                nameof(NCProgramEvent) => localization.Translate("title_ncProgramEvent"),
                nameof(NCSubProgramEvent) => localization.Translate("title_ncSubProgramEvent"),
                nameof(MessageEvent) => localization.Translate("title_messageEvent"),
                nameof(ControlProgramEventRecord) => localization.Translate("title_controlProgramEventRecord"),
                nameof(DownloadProgramRecord) => localization.Translate("title_downloadProgramRecord"),
                nameof(DownloadSubProgramRecord) => localization.Translate("title_downloadSubProgramRecord"),
                nameof(EquipmentStateRecord) => localization.Translate("title_equipmentStateRecord"),
                nameof(EquipmentSwitchedOffStatisticRecord) => localization.Translate("title_equipmentSwitchedOffStatisticRecord"),
                nameof(MachineModeRecord) => localization.Translate("title_machineModeRecord"),
                nameof(MachineStateRecord) => localization.Translate("title_machineStateRecord"),
                nameof(ProcessingProgramRecord) => localization.Translate("title_processingProgramRecord"),
                nameof(ProductionConfirmRecord) => localization.Translate("title_productionConfirmRecord"),
                nameof(ServerStatusRecord) => localization.Translate("title_serverStatusRecord"),
                nameof(SignalRecord) => localization.Translate("title_signalRecord"),
                nameof(SubProgramRecord) => localization.Translate("title_subProgramRecord"),
                nameof(IndicatorValidationRecord) => localization.Translate("title_indicatorValidationRecord"),
                _ => entityName
            };
        }

        /// <summary>
        /// Core clean-up service that performs the queries and removals for Clear.
        /// </summary>
        private readonly ICoreCleaner cleaner;
        /// <summary>
        /// Held through the non-generic interface, although the constructor demands the
        /// LocalizationResources-typed variant.
        /// </summary>
        private readonly ILocalizationService localization;

        /// <summary>
        /// Both dependencies are stored without null checks, so a null argument surfaces only when
        /// Clear or GetLocalizedName first uses it.
        /// </summary>
        public HostCleaner(ICoreCleaner cleaner, ILocalizationService<LocalizationResources> localization)
        {
            this.cleaner = cleaner;
            this.localization = localization;
        }
    }
}
