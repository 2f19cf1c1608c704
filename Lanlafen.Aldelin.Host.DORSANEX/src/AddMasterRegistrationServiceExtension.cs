using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
///     Методы расширения для настройки AddMasterRegistrationServices
/// </summary>
public static class AddMasterRegistrationServiceExtension
{
    /// <summary>
    ///     Metод назначения мастер-регистрации
    /// </summary>
    /// <param name="services">Коллекция сервисов</param>
    public static IServiceCollection AddMasterRegistrationServices(this IServiceCollection services)
    {
        // The notification service is a singleton shared by all requests. The registration service
        // and the data provider get a new instance for each scope.
        services.AddScoped<MasterRegistrationService>()
            .AddSingleton<MasterRegistrationNotificationService>()
            .AddScoped<MasterDataProvider>();
        return services;
    }
}
