using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Defect lists as DTOs (DefectsListService): queried, added and deleted by the defect list tasks.
/// </summary>
public interface IDefectsListService : IRepository<DefectListDto>
{
}
