namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps departments to their models.
/// </summary>
public interface IDepartmentMapper : IMapperBase
{
}
