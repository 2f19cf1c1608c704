/*
 * Builds a grid page of production confirmation records for the journal. GetJournalData resolves
 * the requested work centers through the base class's GetWorkCenters. It keeps records whose time
 * stamp lies in the filter range and whose equipment is one of those work centers. It then hands
 * the query to the base GetData, which returns the page and the total count.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Journal of production confirmations whose time stamp lies within the inclusive filter range.
/// </summary>
public class ProductionConfirmRecordJournalService(IDatabaseContext dbContext, IMapperBase<ProductionConfirmRecord, ProductionConfirmRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService) : BaseJournalService<ProductionConfirmRecord, ProductionConfirmRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    public override GridRequestResult<ProductionConfirmRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        // Only the keys of the work-center lookup are used, compared against each record's
        // equipment id, so an empty lookup yields no rows.
        var workCenterIds = GetWorkCenters(filter.ItemIds).Keys.ToArray();

        var filteredQuery = GetQueryable()
            .Where(e => e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil)
            .Where(r => workCenterIds.Contains(r.Equipment.Id));

        var (data, totalCount) = GetData(filteredQuery, filter);
        return new GridRequestResult<ProductionConfirmRecordJournalViewModel>
        {
            Data = data,
            TotalCount = totalCount
        };
    }
}
