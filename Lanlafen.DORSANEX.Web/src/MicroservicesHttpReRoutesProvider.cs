/*
 * Turns every non-socket route setting of a microservice into an Ocelot HTTP route. Each route is
 * keyed by the route's Id and copies its incoming path, outgoing path and methods.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Route = Ocelot.Configuration.Route;

namespace Lanlafen.DORSANEX.Web
{
  public class MicroservicesHttpReRoutesProvider : IOcelotReRoutesProvider
  {
    public virtual IEnumerable<Route> GetReRoutesForMicroservice(
      MicroserviceSettingsDto settings,
      MicroserviceRouteSettingsDto[] routes, int? timeout) {
      return routes
        .Where(x => !x.IsSocket)
        .Select(x => BuildReRoute(settings, x, timeout));
    }

    protected Route BuildReRoute(MicroserviceSettingsDto settings, MicroserviceRouteSettingsDto route,
      int? timeout) {
      // Priority int.MaxValue places these routes one step above the socket routes, which use
      // int.MaxValue - 1.
      return new OcelotHttpReRouteBuilder(
          settings.AsUri(),
          route.Id.ToString(),
          route.IncomingRoute,
          route.OutgoingRoute,
          route.HttpMethods)
        .WithPriority(int.MaxValue)
        .WithTimeout(timeout)
        .Build();
    }
  }
}
