namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps route settings to DTOs field for field, with parent settings mapped through their own map.
/// </summary>
public class MicroserviceRouteMapSetup : MapSetup<MicroserviceRouteSettings, MicroserviceRouteSettingsDto>
{
  private readonly IRepository<MicroserviceSettings> repository;
  
  public MicroserviceRouteMapSetup(IRepository<MicroserviceSettings> repository)
  {
    this.repository = repository;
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
