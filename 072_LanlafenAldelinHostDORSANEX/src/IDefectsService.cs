using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Defects of the defect lists as DTOs (DefectsService).
/// </summary>
public interface IDefectsService : IRepository<DefectDto>
{
}
