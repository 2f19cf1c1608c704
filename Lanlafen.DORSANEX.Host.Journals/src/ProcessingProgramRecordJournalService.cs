using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class ProcessingProgramRecordJournalService : BaseJournalService<
    ProcessingProgramRecord, ProcessingProgramRecordJournalViewModel>
{
    public ProcessingProgramRecordJournalService(IDatabaseContext dbContext,
        IMapperBase<ProcessingProgramRecord, ProcessingProgramRecordJournalViewModel>entityMapper,
        IEquipmentDataService equipmentDataService)
        : base(dbContext, entityMapper, equipmentDataService)
    {

    }

    public override GridRequestResult<ProcessingProgramRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        // Several work centers can share one driver identifier, so they are grouped to tag each
        // run with all of them.
        var workCenters = GetWorkCenters(filter.ItemIds)
            .Values
            .GroupBy(x => x.DriverIdentifier)
            .ToDictionary(x => x.Key, x => x.ToArray());

        var driverIdentifiers = workCenters.Keys.ToArray();

        // A run overlaps the range when it starts by the end of the range and ends at or after its
        // start; a run with no end date counts as still running. When no work center resolves, no
        // run matches the driver filter.
        var entities = GetQueryable()
            .Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (data, totalCount) = GetData(entities, filter);
        // Only the returned page is tagged, after paging.
        foreach (var viewModel in data)
        {
            viewModel.WorkCenters = workCenters[viewModel.DriverIdentifier]
                .Select(x => new IdNameModel { Id = x.Id, Name = x.Name })
                .ToArray();
        }

        return new GridRequestResult<ProcessingProgramRecordJournalViewModel> { Data = data, TotalCount = totalCount };
    }
}
