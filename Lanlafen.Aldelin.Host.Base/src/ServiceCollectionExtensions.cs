/*
 * Registers shared host services. Domain is transient and the DomainResolver wraps a lambda, so
 * both read SessionManager.Domain when used rather than at registration.
 */
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base
{
  public static class ServiceCollectionExtensions
  {
    public static void AddCommonServices(this IServiceCollection services)
    {
      services.AddTransient(_ => SessionManager.Domain);

      services.AddSingleton<IDomainResolver>(new DomainResolver(() => SessionManager.Domain));
      services.AddSingleton<IWatcherManager, WatcherManager>();

      services.AddSingleton<TextParametersReplacer>();
    }
  }
}
