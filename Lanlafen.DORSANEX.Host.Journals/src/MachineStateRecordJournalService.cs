/*
 * Builds one grid page of machine state records for the journal. The requested work centers are
 * grouped by driver identifier. A record is kept when its driver is one of those groups and its
 * start-to-end span overlaps the filter window. The base class GetData then maps, pages and counts
 * the records, and each returned row gets the id and name of every work center that shares its
 * driver.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineStateRecordJournalService : BaseJournalService<MachineStateRecord, MachineStateRecordJournalViewModel>
{
    public override GridRequestResult<MachineStateRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = GetWorkCenters(filter.ItemIds)
            .Values.GroupBy(x => x.DriverIdentifier)
            .ToDictionary(x => x.Key, x => x.ToArray());

        var driverIdentifiers = workCenters.Keys.ToArray();
        // A record with no EndDate counts as still running, so one that started at 08:00 matches a
        // 09:00–10:00 window.
        var filteredQuery = GetQueryable()
            .Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (data, totalCount) = GetData(filteredQuery, filter);
        foreach (var result in data)
        {
            // This lookup cannot miss, because only drivers that are keys of the dictionary pass
            // the query.
            result.WorkCenters = workCenters[result.DriverIdentifier]
                .Select(x => new IdNameModel
                {
                    Id = x.Id,
                    Name = x.Name
                })
                .ToArray();
        }

        return new GridRequestResult<MachineStateRecordJournalViewModel>
        {
            Data = data,
            TotalCount = totalCount
        };
    }
    #region Constructors

    public MachineStateRecordJournalService(IDatabaseContext dbContext, IMapperBase<MachineStateRecord, MachineStateRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService)
        : base(dbContext, entityMapper, equipmentDataService)
    {
    }

    #endregion
}
