/*
 * Registers Ocelot with two delegating handlers, along with the microservice client, one shared
 * configuration repository and the five route providers.
 */
using Microsoft.Extensions.DependencyInjection;
using Ocelot.Configuration.Repository;
using Ocelot.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Microservices;

namespace Lanlafen.DORSANEX.Web
{
  public static class OcelotServiceCollectionExtensions
  {
    public static void AddOcelotCustom(this IServiceCollection services)
    {
      services.AddOcelot().AddDelegatingHandler<OcelotRequestHandler>().AddDelegatingHandler<DorsanexServerOcelotRequestHandler>();
      services.AddTransient<IMicroserviceClient, MicroserviceClient>();
      services.AddSingleton<OcelotConfigurationRepository>();
      // Both interfaces resolve through factories to the single OcelotConfigurationRepository, so
      // they share one instance and its state.
      services.AddSingleton<IInternalConfigurationRepository>(x => x.GetRequiredService<OcelotConfigurationRepository>());
      services.AddSingleton<IOcelotReroutsCache>(x => x.GetRequiredService<OcelotConfigurationRepository>());
      // These are repeated registrations of one interface. An IEnumerable<IOcelotReRoutesProvider>
      // receives all five in this order, while resolving a single one gives the last, the codegen
      // provider.
      services.AddSingleton<IOcelotReRoutesProvider, MicroservicesHttpReRoutesProvider>();
      services.AddSingleton<IOcelotReRoutesProvider, MicroservicesSocketReRoutesProvider>();
      services.AddSingleton<IOcelotReRoutesProvider, MicroservicesCoreReRoutesProvider>();
      services.AddSingleton<IOcelotReRoutesProvider, MicroservicesDocsReRoutesProvider>();
      services.AddSingleton<IOcelotReRoutesProvider, MicroservicesCodegenReRoutesProvider>();
    }
  }
}
