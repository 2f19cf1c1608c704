using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Data input journal with no override, so filtering, paging and mapping come entirely from
    /// BaseJournalService.
    /// </summary>
    public class OperationDataInputJournalService : BaseJournalService<DataInputItem, OperationDataInputJournalViewModel>
    {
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
