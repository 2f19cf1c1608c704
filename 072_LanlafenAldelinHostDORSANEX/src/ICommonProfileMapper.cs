using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// AutoMapper mapper configured with the common, catalog and order profiles.
/// </summary>
public interface ICommonProfileMapper : IMapper
{
}
