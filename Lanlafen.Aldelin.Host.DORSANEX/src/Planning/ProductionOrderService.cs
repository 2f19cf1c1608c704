/*
 * Production order operations on top of the generic grid repository. It adds a lookup that throws
 * on unknown ids and a clone operation. Cloning reads the source order, builds a new order with a
 * copy name and the Scheduled state, and maps it to a view model.
 */
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using DORSANEX.Core.Localization;
using DORSANEX.Core.DO.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
  public class ProductionOrderService : GridDtoRepository<ProductionOrder, ProductionOrderViewModel, ProductionOrderInputModel>
  {
    private readonly ILocalizationService<LocalizationResources> commonLocalizer;

    internal ProductionOrder GetEntity(long id) 
    {
      // Uses the ORM's static Query rather than the injected session, and throws
      // EntityNotFoundException when no order has this id.
      return Lanlafen.Orm.Query.SingleOrDefault<ProductionOrder>(id)
        ?? throw new EntityNotFoundException<ProductionOrder>(id);
    }

    public ProductionOrderViewModel Clone(long productionOrderId)
    {
      var existing = dbContext.Session.Query.Single<ProductionOrder>(productionOrderId);
      var entity = CloneEntity(existing);
      return entityMapper.Map(entity);
    }

    private ProductionOrder CloneEntity(ProductionOrder existing) 
    {
      var oldName = existing.Name;
      // Collects every existing name that starts with the source name, compared
      // case-insensitively. These names go to GetCopyName together with the localizer to build the
      // new name.
      var names = dbContext.Session.Query.All<ProductionOrder>()
        .Where(x => x.Name.ToLower().StartsWith(oldName.ToLower()))
        .Select(x => x.Name);
      return new ProductionOrder(
        EntityHelper.GetCopyName(oldName, names, commonLocalizer),
        existing.Product) {
        State = Lanlafen.DORSANEX.Host.Contracts.ProductionOrderState.Scheduled,
        Deadline = existing.Deadline,
        Quantity = existing.Quantity,
        ErpOrderReference = existing.ErpOrderReference,
        ErpOrderDetailReference = existing.ErpOrderDetailReference,
        Comment = existing.Comment
      };
    }

    public ProductionOrderService(IEntityFactory<ProductionOrder, ProductionOrderInputModel> entityFactory,
      IDatabaseContext dbContext,
      IMapperBase<ProductionOrder, ProductionOrderViewModel> entityMapper,
      INotificationService<ProductionOrderViewModel> notificationService,
      ILocalizationService<LocalizationResources> commonLocalizer) 
    : base(dbContext, entityFactory, entityMapper, notificationService)
    {
      this.commonLocalizer = commonLocalizer;
    }
  }
}
