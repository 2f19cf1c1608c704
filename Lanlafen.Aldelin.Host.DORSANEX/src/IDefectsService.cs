using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// CRUD for single defects as DTOs.
  /// </summary>
  public interface IDefectsService : IRepository<DefectDto>
  {
  }
}
