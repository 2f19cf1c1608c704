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

        // Several work centres can share one driver identifier, so each key holds all of them.
        var equipmentsByDriverIdentifier = workCenters
            .Values
            .GroupBy(x => x.DriverIdentifier)
            .ToDictionary(x => x.Key, x => x.ToArray());
        
        var driverIdentifiers = equipmentsByDriverIdentifier
            .Keys
            .ToArray();
        
        // With no driver identifiers the Contains filter is skipped, so an empty list still
        // returns records from the whole date range.
        var records = GetQueryable()
            .Where(e => e.Date >= filter.DateTimeFrom && e.Date <= filter.DateTimeUntil)
            .WhereOnCondition(driverIdentifiers.Length != 0, r => driverIdentifiers.Contains(r.DriverIdentifier));
            
        // Work centres are attached only after paging, so the lookup runs once per returned item.
        var(items, totalCount) = GetData(records, filter);

        foreach (var item in items)
        {
            // Indexing throws KeyNotFoundException if a record's driver identifier has no entry,
            // as can happen when the driver filter was skipped.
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
