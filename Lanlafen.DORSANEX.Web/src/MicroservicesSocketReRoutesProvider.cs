/*
 * Turns every socket route setting of a microservice into an Ocelot WebSocket route. Each route is
 * keyed by the route's Id and aimed at the service's host and port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX;
using Route = Ocelot.Configuration.Route;

namespace Lanlafen.DORSANEX.Web
{
  public class MicroservicesSocketReRoutesProvider : IOcelotReRoutesProvider
  {
    public IEnumerable<Route> GetReRoutesForMicroservice(
      MicroserviceSettingsDto settings,
      MicroserviceRouteSettingsDto[] routes, int? timeout) {
      return routes
        .Where(x => x.IsSocket)
        .Select(x => BuildReRoute(settings, x, timeout));
    }

    protected Route BuildReRoute(MicroserviceSettingsDto settings, MicroserviceRouteSettingsDto route,
      int? timeout) {
      var socketUri = new UriBuilder(settings.Scheme == "https" ? "wss" : "ws", settings.Host, settings.Port).Uri;
      return new OcelotSocketReRouteBuilder(
          socketUri,
          route.Id.ToString(),
          route.IncomingRoute,
          route.OutgoingRoute,
          false)
        .WithPriority(int.MaxValue - 1)
        .WithTimeout(timeout)
        .Build();
    }
  }
}
