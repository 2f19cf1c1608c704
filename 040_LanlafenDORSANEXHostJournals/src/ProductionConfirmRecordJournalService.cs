using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Adds no members, so paging, date filtering and mapping come entirely from the base journal
/// service.
/// </summary>
public class ProductionConfirmRecordJournalService(IDatabaseContext dbContext, IMapperBase<ProductionConfirmRecord, ProductionConfirmRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService) : BaseJournalService<ProductionConfirmRecord, ProductionConfirmRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService);
