/*
 * Builds a grid page of signal records for the journal and tags each record with the work centers
 * that use its driver. Work centers are grouped by driver identifier, and records are filtered by
 * date range and driver before the base GetData pages them. The same grouping then attaches id and
 * name pairs to each returned item.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class SignalRecordJournalService(IDatabaseContext dbContext, IMapperBase<SignalRecord, SignalRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService) : BaseJournalService<SignalRecord, SignalRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    public override GridRequestResult<SignalRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = GetWorkCenters(filter.ItemIds);

        // One driver can serve several work centers, so each key maps to an array; for example,
        // two work centers on driver D give D mapped to both, and every record from D lists both.
        var equipmentsByDriverIdentifier = workCenters
            .Values
            .GroupBy(x => x.DriverIdentifier)
            .ToDictionary(x => x.Key, x => x.ToArray());
        
        var driverIdentifiers = equipmentsByDriverIdentifier
            .Keys
            .ToArray();
        
        // The Contains filter is always applied, so an empty list of driver identifiers
        // returns no records.
        var records = GetQueryable()
            .Where(e => e.Date >= filter.DateTimeFrom && e.Date <= filter.DateTimeUntil)
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
            
        // Work centers are attached after paging, in memory, so only the returned page is
        // enriched.
        var(items, totalCount) = GetData(records, filter);

        foreach (var item in items)
        {
            // Every returned record's driver identifier has an entry, since the driver filter
            // is always applied.
            item.WorkCenters = equipmentsByDriverIdentifier[item.DriverIdentifier]
                .Select(x => new IdNameModel()
                    {
                        Id = x.Id,
                        Name = x.Name
                    }
                )
                .ToArray();
        }

        return new GridRequestResult<SignalRecordJournalViewModel>()
        {
            Data = items,
            TotalCount = totalCount
        };
    }
}
