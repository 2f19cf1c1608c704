/*
 * Registers the foreman shift types with the container: the service and data provider get one
 * instance per scope, the notification service one shared instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class AddForemanShiftServiceExtension
{
    public static IServiceCollection AddForemanShiftServices(this IServiceCollection services)
    {
        services.AddScoped<ForemanShiftService>();
        services.AddSingleton<ForemanShiftNotificationService>();
        services.AddScoped<ForemanDataProvider>();

        return services;
    }
}
