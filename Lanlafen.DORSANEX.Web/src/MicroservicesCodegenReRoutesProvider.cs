using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Route = Ocelot.Configuration.Route;

namespace Lanlafen.DORSANEX.Web
{
  public class MicroservicesCodegenReRoutesProvider : IOcelotReRoutesProvider
  {
    public IEnumerable<Route> GetReRoutesForMicroservice(
      MicroserviceSettingsDto settings,
      MicroserviceRouteSettingsDto[] routes, int? timeout) {
      // One GET route per microservice, keyed "{Id}_codegen", forwarding "{Name}/codegen" to
      // "codegen" on the service's own address.
      yield return new OcelotHttpReRouteBuilder(
          settings.AsUri(),
          $"{settings.Id}_codegen",
          settings.Name + "/codegen",
          "codegen",
          MicroserviceHttpMethod.Get)
        .WithTimeout(timeout)
        .Build();
    }
  }
}
