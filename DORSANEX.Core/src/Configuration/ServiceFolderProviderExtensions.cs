/*
 * Registers a given folder provider instance as the singleton for IServiceFolderProvider, not
 * under its concrete class.
 */
namespace DORSANEX.Core.Configuration;

using Microsoft.Extensions.DependencyInjection;

public static class ServiceFolderProviderExtensions
{
    public static IServiceCollection AddServiceFolderProvider(this IServiceCollection services, IServiceFolderProvider instance)
    {
        return services.AddSingleton(instance);
    }
}
