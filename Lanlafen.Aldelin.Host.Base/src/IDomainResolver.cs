using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base {

/// <summary>
/// IDomainResolver
/// </summary>
public interface IDomainResolver
  {

    /// <summary>
    /// Метод Demand
    /// </summary>
    /// <returns>Возвращает Domain</returns>
    Domain Demand();
  }
}
