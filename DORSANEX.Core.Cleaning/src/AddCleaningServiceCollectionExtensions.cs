/*
 * Registers the cleaning feature. The clear service, the cleaners and the status tracker are
 * singletons, and the settings repositories are scoped. The type argument supplies the cleaner for
 * the host's entities. ClearService is registered once, and IClearService resolves to that same
 * instance. Passing true for skipInitialization leaves out the hosted service that seeds default
 * settings.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Cleaning;

public static class AddCleaningServiceCollectionExtensions
{
    public static IServiceCollection AddCleaning<TServiceCleaner>
    (this IServiceCollection services, bool skipInitialization = false) where TServiceCleaner : class, IServiceCleaner
    {
        services.AddSingleton<ClearService>();
        services.AddSingleton<IClearService>(s => s.GetRequiredService<ClearService>());
        services.AddSingleton<ICoreCleaner, CoreCleaner>();
        services.AddSingleton<IServiceCleaner, TServiceCleaner>();
        services.AddSingleton<ICleaningStatusService, CleaningStatusService>();

        if (!skipInitialization)
        {
            services.AddHostedService<DefaultClearSettingsInitializer>();
        }

        services.AddEntityWithGrid<ClearSetting, ClearSettingViewModel, ClearSettingInputModel, ClearSettingFactory,
                ClearSettingMapper>()
            .AddScoped<IClearSettingRepository, ClearEntityRepository>()
            .AddScoped<IReadRepository<ClearSettingViewModel>,
                ReadRepository<ClearSetting, ClearSettingViewModel>>();

        return services;
    }
}
