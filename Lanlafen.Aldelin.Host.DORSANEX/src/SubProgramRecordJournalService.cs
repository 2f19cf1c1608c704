/*
 * Lists sub-program records for the requested items. It groups the items' work centers by driver
 * identifier, keeps records whose period overlaps the filter window and whose driver is in that
 * grouping, then attaches matching work centers to each returned record.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using DORSANEX.Core.Extensions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc />
public class SubProgramRecordJournalService : BaseJournalService<SubProgramRecord, SubProgramRecordJournalViewModel>
{
    /// <inheritdoc />
    public override GridRequestResult<SubProgramRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        // Several work centers can share one driver identifier, so each key maps to an array.
        var workCenters = GetWorkCenters(filter.ItemIds)
            .Values
            .GroupBy(x => x.DriverIdentifier)
            .ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCenters.Keys.ToArray();

        // A record with no end date counts as still running, so one started before the window end
        // is kept.
        var query = GetQueryable()
            .Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (data, totalCount) = GetData(query, filter);

        foreach (var record in data)
        {
            // This lookup cannot miss, since the query only admits records whose driver identifier
            // is a key here.
            record.WorkCenters = workCenters[record.DriverIdentifier]
                .Select(x => new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = x.Id, Name = x.Name })
                .ToArray();
        }

        return new GridRequestResult<SubProgramRecordJournalViewModel>
        {
            Data = data,
            TotalCount = totalCount
        };
    }

    /// <inheritdoc />
    public SubProgramRecordJournalService(IDatabaseContext dbContext,
        IMapperBase<SubProgramRecord, SubProgramRecordJournalViewModel> entityMapper,
        IEquipmentDataService equipmentDataService) : base(dbContext, entityMapper, equipmentDataService)
    {
    }
}
