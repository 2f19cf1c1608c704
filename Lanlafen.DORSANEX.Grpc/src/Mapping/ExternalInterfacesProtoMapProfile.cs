using AutoMapper;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping;

/// <summary>
/// The profile of mapping for External Interfaces grpc services.
/// </summary>
public class ExternalInterfacesProtoMapProfile : Profile
{
  /// <summary>
  /// Initializes a new instance of the <see cref="ExternalInterfacesProtoMapProfile"/> class.
  /// </summary>
  public ExternalInterfacesProtoMapProfile()
  {
    // ReverseMap gives both directions; the same-named members of each pair must line up.
    CreateMap<ProtoContracts.ExternalInterfaceState, Contracts.ExternalInterfaceState>()
     .ReverseMap();
    CreateMap<ProtoContracts.ExternalDriverState, Contracts.ExternalDriverState>()
     .ReverseMap();
    // Its nested state members rely on the two maps above.
    CreateMap<ProtoContracts.ExternalDriversStatesConfiguration, Contracts.ExternalDriversStatesConfiguration>()
     .ReverseMap();
  }
}
