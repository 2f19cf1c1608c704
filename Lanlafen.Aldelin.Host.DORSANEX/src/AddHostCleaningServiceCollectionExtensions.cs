/*
 * Registers HostCleaner through AddCleaning with the flag set to true, plus a transient
 * IClearIndicatorService, for chaining on an IServiceCollection.
 */
using DORSANEX.Core.Cleaning;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class AddHostCleaningServiceCollectionExtensions
{
  public static IServiceCollection AddHostCleaning(this IServiceCollection services)
  {
    return services
      .AddCleaning<HostCleaner>(true)
      .AddTransient<IClearIndicatorService, ClearIndicatorService>();
  }
}
