/*
 * Yields one route per microservice, keyed "{Id}_core", that forwards GET and POST on
 * "{Name}/odata/core" to "odata/core" at the service's address with the given timeout. The
 * per-route settings array is not read.
 */
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Route = Ocelot.Configuration.Route;

namespace Lanlafen.DORSANEX.Web
{
  public class MicroservicesCoreReRoutesProvider : IOcelotReRoutesProvider
  {
    public IEnumerable<Route> GetReRoutesForMicroservice(
      MicroserviceSettingsDto settings,
      MicroserviceRouteSettingsDto[] routes, int? timeout) {
      MicroserviceHttpMethod httpMethod = MicroserviceHttpMethod.Get | MicroserviceHttpMethod.Post;

      yield return new OcelotHttpReRouteBuilder(
          settings.AsUri(),
          $"{settings.Id}_core",
          settings.Name + "/odata/core",
          "odata/core",
          httpMethod)
        .WithTimeout(timeout)
        .Build();
    }
  }
}
