/*
 * Builds one page of the indicator validation journal grid. The requested work centers are
 * resolved through the equipment service, and their driver identifiers limit which finished
 * records are read from the database. The grid options then filter, sort and page those records.
 * Each record becomes a flat row whose work center is looked up among the equipment resolved in
 * the same call, and a total count is added only when it is requested.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Lanlafen.Orm;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using System.Security.Principal;

namespace Lanlafen.DORSANEX.Host.Journals
{
    /// <summary>
    /// Implements the journal service contract for this grid model. It keeps no state besides its
    /// two injected services, so each call to GetJournalData stands on its own.
    /// </summary>
    public class IndicatorValidationRecordJournalService : IBaseJournalService<IndicatorValidationRecordJournalGridModel>
    {
        // Fields

        private readonly IDatabaseContext dbContext;

        private readonly IEquipmentDataService equipmentDataService;

        // Private methods

        private long[] GetWorkCenterIds(long[] workCenterIds)
        {
            // A null or empty list stands for all available equipment. Otherwise the result holds
            // only the ids the service returns for the given ones.
            return (workCenterIds != null && workCenterIds.Length > 0)
                ? equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds).Select(workCenter => workCenter.Id).ToArray()
                : equipmentDataService.GetAvailableEquipments<EquipmentThinModel>().Select(workCenter => workCenter.Id).ToArray();
        }

        // Public methods

        public GridRequestResult<IndicatorValidationRecordJournalGridModel> GetJournalData(JournalFilter filter)
        {
            var workCenterIds = GetWorkCenterIds(filter.ItemIds);
            // Keyed by driver identifier; when several work centers share one, the first in the
            // service's order is kept, and records of that driver show it.
            var workCenters = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
                .GroupBy(workCenter => workCenter.DriverIdentifier)
                .ToDictionary(group => group.Key, group => group.First());
            // These identifiers decide which records are read: for example, work centers with
            // drivers A and B limit the query to records of A or B.
            var driverIdentifiers = workCenters.Keys.ToArray();

            // Only finished records are listed, and the range is tested against the end date with
            // both ends inclusive; records that are still open never appear.
            var dbQueryable = dbContext.Session.Query.All<IndicatorValidationRecord>()
                .Where(r => r.EndDate != null && r.EndDate >= filter.DateTimeFrom && r.EndDate <= filter.DateTimeUntil)
                .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

            var filterValue = filter.GridOptions?.ToFilterOptions(typeof(IndicatorValidationRecord));
            // The count applies the grid filter but not sorting or paging, so it is the total over
            // all pages. filterValue is only read when GridOptions is present.
            int? modelCount = filter.GridOptions?.RequireTotalCount is true
                ? dbQueryable.Where(filterValue.Filter).Count()
                : null;

            // Filtering, sorting and paging run on the records; the rows of the page are built in
            // memory.
            var modelData = dbQueryable
                .Options(filterValue)
                .AsEnumerable()
                .Select(item => new IndicatorValidationRecordJournalGridModel
                {
                    Id = item.Id,
                    DriverIdentifier = item.DriverIdentifier,
                    Channel = item.Channel,
                    StartDate = item.StartDate,
                    EndDate = item.EndDate,
                    Duration = item.EndDate - item.StartDate,
                    ProgramRecordId = item.ProgramRecord?.Id,
                    SubprogramRecordId = item.SubprogramRecord?.Id,
                    ThresholdValue = item.ThresholdValue,
                    ThresholdDescriptor = item.ThresholdDescriptor is { } threshold ? new IdNameModel(threshold.Id, threshold.Name) : null,
                    Indicator = item.Indicator is { } indicator ? new IdNameModel(indicator.Id, indicator.Name) : null,
                    WorkCenter = workCenters.TryGetValue(item.DriverIdentifier, out var workCenter) ? new IdNameModel(workCenter.Id, workCenter.Name) : null,
                    ControlProgramVersion = item.ControlProgramVersion is { } version ? new IdNameModel(version.Id, version.Name) : null,
                    Subprogram = item.Subprogram is { } subprogram ? new IdNameModel(subprogram.Id, subprogram.Name) : null,
                    ParameterSet = null,
                    Parameter = item.Parameter is { } parameter ? new IdNameModel(parameter.Id, parameter.Name) : null
                }).ToArray();

            // TotalCount stays null when no count was asked for.
            return new GridRequestResult<IndicatorValidationRecordJournalGridModel>
            {
                Data = modelData,
                TotalCount = modelCount
            };
        }

        // Constructor

        public IndicatorValidationRecordJournalService(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
        }
    }
}
