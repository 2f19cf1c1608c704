namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps job components, reservations and consumptions to their transfer objects.
/// </summary>
public interface IJobComponentMapper : IMapperBase
{
}
