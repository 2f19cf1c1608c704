/*
 * Defines, as a LINQ expression tree, how a production order, its product and measure unit are
 * projected into a view model, with the creator's display name taken from a user store query
 * embedded in the same expression.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
  /// <summary>
  /// Maps production orders to their view model; user lookups come from the injected user store.
  /// </summary>
  public class ProductionOrderMapper : MapperBase<ProductionOrder, ProductionOrderViewModel>
  {
    /// <summary>
    /// Read inside MapExpression to find the creator's display name; CreatedBy becomes null when no
    /// user's Id matches the order's CreatedBy value, because FirstOrDefault yields the default.
    /// </summary>
    private readonly IUserStore userStore;

    /// <inheritdoc />
    protected override Expression<Func<ProductionOrder, ProductionOrderViewModel>> MapExpression => entity => new ProductionOrderViewModel
    {
      Id = entity.Id,
      ExternalIdentifier = entity.ExternalIdentifier,
      Name = entity.Name,
      ProductId = entity.Product.Id,
      ProductName = entity.Product.Name,
      MeasureUnit = entity.Product.MeasureUnit != null
        ? new MeasureUnitBaseModel
        {
          Name = entity.Product.MeasureUnit.Name,
          Symbol = entity.Product.MeasureUnit.Symbol
        }
        : null,
      Quantity = entity.Quantity,
      State = entity.State,
      Deadline = entity.Deadline,
      ErpOrderReference = entity.ErpOrderReference,
      ErpOrderDetailReference = entity.ErpOrderDetailReference,
      Comment = entity.Comment,
      Imported = entity.ExternalIdentifier != null,
      CreatedBy = userStore.GetUsersQuery<User>(true).Where(u => u.Id == entity.CreatedBy).Select(u => u.DisplayName).FirstOrDefault(),
      CreatedOn = entity.CreatedOn,
    };

    public ProductionOrderMapper(IUserStore userStore)
    {
      // The expression reads this field through the instance, so the store given here is the one
      // queried whenever MapExpression is built or evaluated.
      this.userStore = userStore;
    }
  }
}
