using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Provides the service for retrieving the control program event record journal data.
/// </summary>
public class ControlProgramEventRecordJournalService(
    IDatabaseContext dbContext,
    IMapperBase<ControlProgramEventRecord, ControlProgramEventRecordJournalViewModel> entityMapper,
    IEquipmentDataService equipmentDataService)
    : BaseJournalService<ControlProgramEventRecord, ControlProgramEventRecordJournalViewModel>(
        dbContext, entityMapper, equipmentDataService)
{

    /// <summary>
    /// Retrieves the journal data based on the provided filter options.
    /// </summary>
    /// <param name="filter">The filter options used to query the journal data.</param>
    /// <returns>
    /// A <see cref="GridRequestResult{ControlProgramEventRecordJournalViewModel}"/> object containing the journal data and the total count of records matching the filter criteria.
    /// </returns>
    public override GridRequestResult<ControlProgramEventRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        // Several work centers can share one driver identifier, so each identifier maps to an
        // array of work centers. Every one of them is then attached to a matching record.
        var workCenters = GetWorkCenters(filter.ItemIds)
            .Values
            .GroupBy(x => x.DriverIdentifier)
            .ToDictionary(x => x.Key, x => x.ToArray());

        // This holds only drivers of available work centers; only their records are listed, so an
        // empty set lists none.
        var driverIdentifiers = workCenters.Keys.ToArray();

        var queryable =
            GetQueryable()
                .Where(e => e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil)
                .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (queryableData, total) = GetData(queryable, filter);

        foreach (var data in queryableData)
        {
            // The driver filter leaves only records whose driver has an available work center, so
            // the indexer finds each one.
            data.WorkCenters = workCenters[data.DriverIdentifier]
                .Select(x => new IdNameModel
                {
                    Id = x.Id,
                    Name = x.Name
                }).ToArray();

        }

        return new GridRequestResult<ControlProgramEventRecordJournalViewModel>
        {
            Data = queryableData,
            TotalCount = total
        };
    }
}
