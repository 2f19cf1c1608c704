/*
 * Journal service for production confirm records that adds no logic of its own: the constructor
 * hands its three dependencies to BaseJournalService, so the base class's journal query applies
 * unchanged.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductionConfirmRecordJournalService : BaseJournalService<ProductionConfirmRecord, ProductionConfirmRecordJournalViewModel>
    {


        #region Constructors

        public ProductionConfirmRecordJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<ProductionConfirmRecord, ProductionConfirmRecordJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }



        #endregion

    }
}
