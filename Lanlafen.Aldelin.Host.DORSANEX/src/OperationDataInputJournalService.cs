/*
 * Lists data input items for the work centres from GetWorkCenters. Items are matched through the
 * equipment of the job behind each item rather than by driver identifier, so no grouping and no
 * per-row work centre list are needed.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Host.Journals;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Data input journal: the items entered within the inclusive range on the selected work
    /// centers; paging and mapping come from BaseJournalService.
    /// </summary>
    public class OperationDataInputJournalService : BaseJournalService<DataInputItem, OperationDataInputJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<OperationDataInputJournalViewModel> GetJournalData(JournalFilter filter)
        {
            // Only the dictionary keys are used; they are compared with the equipment Id reached
            // through the item's operation run and job.
            var workCenterIds = GetWorkCenters(filter.ItemIds).Keys.ToArray();

            // Both Timestamp bounds are inclusive, and with no work centres the Contains filter
            // matches nothing.
            var filteredQuery = GetQueryable()
                .Where(e => e.Timestamp >= filter.DateTimeFrom && e.Timestamp <= filter.DateTimeUntil)
                .Where(r => workCenterIds.Contains(r.DataInputJobTechnologyOperationRun.Job.Equipment.Id));

            var (data, totalCount) = GetData(filteredQuery, filter);
            return new global::DORSANEX.Core.Grid.GridRequestResult<OperationDataInputJournalViewModel>
            {
                Data = data,
                TotalCount = totalCount
            };
        }

        #region Constructors
        public OperationDataInputJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<DataInputItem, OperationDataInputJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService) 
        {
        }
        #endregion

    }
}
