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
    private readonly IUserStore userStore;

    public ProductionOrderMapper(IUserStore userStore)
    {
      this.userStore = userStore;
    }
  }
}
