using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Расширение <see cref="IServiceCollection" />, добавляющее зависимости, связанные с <see cref="IPersonalShiftService" />.
/// </summary>
public static class PersonalShiftServiceCollectionExtensions
{
    /// <summary>
    /// Добавление в <paramref name="services" /> зависимостей, связанных с <see cref="IPersonalShiftService" />.
    /// </summary>
    /// <param name="services">Коллекция сервисов.</param>
    /// <returns>Коллекция сервисов.</returns>
    public static IServiceCollection AddPersonalShiftServices(this IServiceCollection services)
    {
        // The notification service is a singleton so that every transient PersonalShiftService
        // pushes to the same subscribers.
        return services
            .AddSingleton<PersonalShiftNotificationService>()
            .AddTransient<IPersonalShiftService, PersonalShiftService>()
            .AddSingleton<PersonalShiftMapper>()
            .AddScoped<OperatorDataProvider>()
            ;
    }
}
