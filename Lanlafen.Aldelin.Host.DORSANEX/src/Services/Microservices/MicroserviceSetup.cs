/*
 * Registers the microservice-settings services in the DI container: the scoped settings service,
 * repository and sync service, grid and read-entity wiring for settings and route settings,
 * singleton adapter and JWT token factory, delayed synchronization tasks with default options, and
 * the change-event subscriber. AddMicroserviceSettingsInfrastructure ends by calling
 * WithMicroserviceMapping, which adds the Dorsanex mappings between the settings DTOs and
 * entities.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.EventHandling;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Microservices
{
    public static class MicroserviceSetup
    {
        public static void AddMicroserviceSettingsInfrastructure(this IServiceCollection services)
        {
            // MicroserviceSettings is wired to the grid twice with the same view model and mapper
            // but with different input models and factories, one for full settings input and one
            // for descriptor input. HandleMicroserviceChanges is registered as itself, and the
            // subscriber interface resolves that same registration, so within one scope both
            // lookups return a single instance.
            services
                .AddScoped<IMicroserviceSettingsService, MicroserviceSettingsService>()
                // Settings repository
                .AddScoped<IMicroserviceSettingsRepository, MicroserviceSettingsRepository>()
                .AddScoped<IMicroserviceSettingSyncService, MicroserviceSettingSyncService>()

                .AddEntityWithGrid<MicroserviceSettings, MicroserviceSettingViewModel, MicroserviceSettingInputModel, MicroserviceSettingFactory<MicroserviceSettingInputModel>,
                    MicroserviceSettingMapper<MicroserviceSettingViewModel>>()
                .AddEntityWithGrid<MicroserviceSettings, MicroserviceSettingViewModel, MicroserviceSettingDescriptorInputModel, MicroserviceSettingDescriptorFactory,
                    MicroserviceSettingMapper<MicroserviceSettingViewModel>>()

                .AddEntityWithGrid<MicroserviceRouteSettings, MicroserviceRouteSettingViewModel, MicroserviceRouteSettingInputModel,
                    MicroserviceRouteSettingFactory<MicroserviceRouteSettingInputModel>,
                    MicroserviceRouteSettingMapper<MicroserviceRouteSettingViewModel>>()

                .AddEntityMapper<MicroserviceSettingMapper<MicroserviceSettingBaseViewModel>, MicroserviceSettings, MicroserviceSettingBaseViewModel>()

                .AddReadEntity<MicroserviceRouteSettings, MicroserviceRouteSettingViewModel, MicroserviceRouteSettingMapper<MicroserviceRouteSettingViewModel>>()

                .AddReadEntity<MicroserviceSettings, MicroserviceSettingBaseViewModel, MicroserviceSettingMapper<MicroserviceSettingBaseViewModel>>()
                .AddScoped<IReadOnlyGridRepository<MicroserviceSettingBaseViewModel>, MicroserviceSettingGridRepository>()

                .AddSingleton<IMicroserviceAdapter, MicroserviceAdapter>()
                .AddSingleton<IJwtTokenFactory, JwtTokenFactory>()

                .AddSingleton<DelayedMicroserviceSynchronizationTasks>()
                .AddSingleton(DelayedMicroserviceSynchronizationOptions.Default)

                .AddScoped<HandleMicroserviceChanges>()
                .AddScoped<IEventSubscriber<MicroserviceSettingsChanged>>(x => x.GetRequiredService<HandleMicroserviceChanges>())

                .WithMicroserviceMapping();
        }

        /// <summary>
        /// Can also be called on its own; it returns the collection for chaining after adding the
        /// map setups for settings and route settings, each of which pairs a DTO type with its
        /// entity type.
        /// </summary>
        public static IServiceCollection WithMicroserviceMapping(this IServiceCollection dataObjectsSetup)
        {
            return dataObjectsSetup
                .WithDorsanexMapping<MicroserviceSettingsMapSetup, MicroserviceSettingsDto, MicroserviceSettings>()
                .WithDorsanexMapping<MicroserviceRouteMapSetup, MicroserviceRouteSettingsDto, MicroserviceRouteSettings>();
        }
    }
}
