/*
 * Defines both directions of mapping between route settings and their DTO. Routes, the socket flag
 * and HTTP methods are copied as they are. Id is written to the DTO, but the entity map does not
 * set it. The parent goes out as a nested DTO and comes back only as an Id, which is looked up in
 * the injected repository.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MicroserviceRouteMapSetup : MapSetup<MicroserviceRouteSettings, MicroserviceRouteSettingsDto>
{
  private readonly IRepository<MicroserviceSettings> repository;
  
  public MicroserviceRouteMapSetup(IRepository<MicroserviceSettings> repository)
  {
    this.repository = repository;
  }
  
  /// <summary>
  /// The parent settings are resolved to the stored settings rather than copied.
  /// </summary>
  public override PropertiesMap<MicroserviceRouteSettings, MicroserviceRouteSettingsDto> GetEntityPropertiesMapping()
  {
    return PropertiesMapBuilder()
      .Set(x => x.OutgoingRoute, x => x.OutgoingRoute)
      .Set(x => x.IncomingRoute, x => x.IncomingRoute)
      .Set(x => x.IsSocket, x => x.IsSocket)
      .Set(x => x.HttpMethods, x => x.HttpMethods)
      .Set(x => x.ParentSettings, x => x.ParentSettings == null ? null : repository.Get(x.ParentSettings.Id))
      .Build();
  }

  public override DtoPropertiesMap<MicroserviceRouteSettingsDto, MicroserviceRouteSettings> GetMappingToDto()
  {
    return new DtoPropertiesMapBuilder<MicroserviceRouteSettingsDto, MicroserviceRouteSettings>()
      .Set(x => x.Id, x => x.Id)
      .Set(x => x.OutgoingRoute, x => x.OutgoingRoute)
      .Set(x => x.IncomingRoute, x => x.IncomingRoute)
      .Set(x => x.IsSocket, x => x.IsSocket)
      .Set(x => x.HttpMethods, x => x.HttpMethods)
      .SetByMap(x => x.ParentSettings, x => x.ParentSettings, false)
      .Build();
  }
}
