/*
 * Yields one route per microservice, keyed "{Id}_docs", that forwards "{Name}/docs" to "docs" at
 * the service's address for GET, POST, PUT, DELETE and PATCH, with the given timeout. The
 * per-route settings array is not read.
 */
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Route = Ocelot.Configuration.Route;

namespace Lanlafen.DORSANEX.Web
{
  public class MicroservicesDocsReRoutesProvider : IOcelotReRoutesProvider
  {
    public IEnumerable<Route> GetReRoutesForMicroservice(
      MicroserviceSettingsDto settings,
      MicroserviceRouteSettingsDto[] routes, int? timeout) {
      yield return new OcelotHttpReRouteBuilder(
          settings.AsUri(),
          $"{settings.Id}_docs",
          settings.Name + "/docs",
          "docs",
          MicroserviceHttpMethod.Get | MicroserviceHttpMethod.Post | MicroserviceHttpMethod.Put
          | MicroserviceHttpMethod.Delete | MicroserviceHttpMethod.Patch)
        .WithTimeout(timeout)
        .Build();
    }
  }
}
