/*
 * Provides two machine mode journals over the shared pipeline: one for point events and one for
 * mode records that span a period. Both resolve the visible work centers and keep rows whose
 * driver belongs to one of them. Both then map the rows and apply the grid options through
 * GetData, and attach every work center that shares each row's driver.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Selects events whose TimeStamp lies within the range, with both ends inclusive.
/// </summary>
public class MachineModeEventJournalService(
    IDatabaseContext dbContext,
    IMapperBase<MachineModeEvent, MachineModeEventJournalViewModel> entityMapper,
    IEquipmentDataService equipmentDataService) :
    BaseJournalService<MachineModeEvent, MachineModeEventJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    public override GridRequestResult<MachineModeEventJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = this.GetWorkCenters(filter.ItemIds);
        var workCentersByDriver = workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCentersByDriver.Keys.ToArray();

        var dbQueryable = this.GetQueryable()
            .Where(e => e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil)
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (journalData, totalCount) = this.GetData(dbQueryable, filter);

        foreach (var viewModel in journalData)
        {
            // The lookup relies on the mapper keeping DriverIdentifier, since the query admitted
            // only drivers present in the dictionary.
            viewModel.WorkCenters = workCentersByDriver[viewModel.DriverIdentifier]
                .Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
        }

        return new GridRequestResult<MachineModeEventJournalViewModel>
        {
            Data = journalData,
            TotalCount = totalCount
        };
    }
}

/// <summary>
/// Selects records whose period overlaps the range; a null EndDate marks a record that is still
/// open.
/// </summary>
public class MachineModeRecordJournalService(
    IDatabaseContext dbContext,
    IMapperBase<MachineModeRecord, MachineModeRecordJournalViewModel> entityMapper,
    IEquipmentDataService equipmentDataService) :
    BaseJournalService<MachineModeRecord, MachineModeRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    public override GridRequestResult<MachineModeRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = this.GetWorkCenters(filter.ItemIds);
        var workCentersByDriver = workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCentersByDriver.Keys.ToArray();

        // A record is kept when it starts at or before the range end and its end is missing or at
        // or after the range start. With a range of 12:00 to 13:00, a record from 10:00 with no
        // end is kept. One from 08:00 to 11:00 is dropped because its end precedes 12:00.
        var dbQueryable = this.GetQueryable()
            .Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (journalData, totalCount) = this.GetData(dbQueryable, filter);

        foreach (var viewModel in journalData)
        {
            viewModel.WorkCenters = workCentersByDriver[viewModel.DriverIdentifier]
                .Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
        }

        return new GridRequestResult<MachineModeRecordJournalViewModel>
        {
            Data = journalData,
            TotalCount = totalCount
        };
    }
}
