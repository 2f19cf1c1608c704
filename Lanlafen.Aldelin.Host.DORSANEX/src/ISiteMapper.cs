namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps sites to their models.
/// </summary>
public interface ISiteMapper : IMapperBase
{
}
