/*
 * Registers the downtime autoclassification, info and reason services with the dependency
 * injection container and returns the same collection so calls can be chained. Where a concrete
 * singleton is registered first and an interface is then added through a factory, the interface
 * resolves to that one shared instance rather than a second copy.
 */
using DORSANEX.Core;
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class DowntimesClassificationServiceCollectionExtensions
{
    /// <summary>
    /// Registers the downtime classification, info and reason services; call once per service
    /// collection.
    /// </summary>
    public static IServiceCollection AddDowntimeServices(this IServiceCollection services)
    {
        // The factory registrations make IRuntimeService and IDowntimeAutoclassificationService
        // return the same DowntimeAutoclassificationService singleton; a plain
        // AddSingleton<IRuntimeService, DowntimeAutoclassificationService> would build a separate
        // instance.
        services
            .AddSingleton<DowntimeAutoclassificationSettingsCache>()
            .AddSingleton<IDowntimeAutoclassificationSettingsService, DowntimeAutoclassificationSettingsService>()
            .AddEntityWithGrid<
                DowntimeAutoclassificationSettings,
                AutoclassificationDowntimeSettingsViewModel,
                AutoclassificationDowntimeSettingsInputModel,
                AutoclassificationDowntimeSettingsFactory<AutoclassificationDowntimeSettingsInputModel>,
                AutoclassificationDowntimeSettingsMapper<AutoclassificationDowntimeSettingsViewModel>>()
            .AddScoped<IAutoclassificationDowntimeSettingsService, AutoclassificationDowntimeSettingsService>()
            .AddSingleton<DowntimeAutoclassificationService>()
            .AddSingleton<IRuntimeService>(c => c.GetRequiredService<DowntimeAutoclassificationService>())
            .AddSingleton<IDowntimeAutoclassificationService>(x => x.GetRequiredService<DowntimeAutoclassificationService>());

        services
            .AddSingleton<DowntimeInfoService>()
            .AddSingleton<IDowntimeInfoService>(x => x.GetRequiredService<DowntimeInfoService>())
            .AddSingleton<DowntimeInfoNotifier>();

        services
            .AddSingleton<DowntimeReasonService>()
            .AddSingleton<IDowntimeReasonService>(x => x.GetRequiredService<DowntimeReasonService>());

        // DowntimesStatisticsService and the reason update service are transient, so each
        // resolution builds a new instance.
        services
            .AddSingleton<IDowntimeReasonDataMapper, DowntimeReasonDataMapper>()
            .AddSingleton<DowntimeReasonNotifier>()
            .AddSingleton<OperatorDowntimeCacheService>()
            .AddTransient<DowntimesStatisticsService>()
            .AddTransient<IDowntimeReasonUpdateService, DowntimeReasonUpdateService>();

        // Returning the collection lets callers chain further registrations.
        return services;
    }
}
