using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc />
public class WorkCenterSwitchedOffStatisticRecordJournalService : BaseJournalService<EquipmentSwitchedOffStatisticRecord, WorkCenterSwitchedOffStatisticRecordJournalViewModel>
{
    /// <inheritdoc />
    public WorkCenterSwitchedOffStatisticRecordJournalService(IDatabaseContext dbContext,
        IMapperBase<EquipmentSwitchedOffStatisticRecord, WorkCenterSwitchedOffStatisticRecordJournalViewModel>
            entityMapper,
        IEquipmentDataService equipmentDataService) : base(dbContext, entityMapper, equipmentDataService)
    {
    }
}
