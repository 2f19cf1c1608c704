namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps enterprises to their models.
/// </summary>
public interface IEnterpriseMapper : IMapperBase
{
}
