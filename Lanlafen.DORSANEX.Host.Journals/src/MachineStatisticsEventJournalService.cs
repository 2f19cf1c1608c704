/*
 * Builds one grid page of machine statistics events for the journal. The requested work centers
 * are grouped by driver identifier. An event is kept when its driver is among those groups and its
 * time stamp falls in the filter window. The base class GetData then maps, pages and counts the
 * events, and each row receives the id and name of every work center that shares its driver.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineStatisticsEventJournalService : BaseJournalService<MachineStatisticsEvent, MachineStatisticsEventJournalViewModel>
{
    public override GridRequestResult<MachineStatisticsEventJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = GetWorkCenters(filter.ItemIds)
            .Values.GroupBy(x => x.DriverIdentifier)
            .ToDictionary(x => x.Key, x => x.ToArray());

        var driverIdentifiers = workCenters.Keys.ToArray();
        // Both bounds are inclusive, so an event stamped exactly at DateTimeUntil is listed.
        var filteredQuery = GetQueryable()
            .Where(e => e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil)
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (data, totalCount) = GetData(filteredQuery, filter);
        foreach (var result in data)
        {
            // Several work centers can share one driver, so a row may list more than one.
            result.WorkCenters = workCenters[result.DriverIdentifier]
                .Select(x => new IdNameModel
                {
                    Id = x.Id,
                    Name = x.Name
                })
                .ToArray();
        }

        return new GridRequestResult<MachineStatisticsEventJournalViewModel>
        {
            Data = data,
            TotalCount = totalCount
        };
    }

    #region Constructors

    public MachineStatisticsEventJournalService(IDatabaseContext dbContext, IMapperBase<MachineStatisticsEvent, MachineStatisticsEventJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService)
        : base(dbContext, entityMapper, equipmentDataService)
    {
    }

    #endregion
}
