/*
 * Contract for building Ocelot routes for one microservice from its settings, its route settings
 * and an optional timeout.
 */
using System.Collections.Generic;
using Ocelot.Configuration;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web
{
  public interface IOcelotReRoutesProvider {
    IEnumerable<Route> GetReRoutesForMicroservice(
      MicroserviceSettingsDto settings,
      MicroserviceRouteSettingsDto[] routes,
      int? timeout);
  }
}
