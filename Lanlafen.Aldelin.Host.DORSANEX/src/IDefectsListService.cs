using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// CRUD for defect lists as DTOs.
  /// </summary>
  public interface IDefectsListService : IRepository<DefectListDto>
  {
  }
}
