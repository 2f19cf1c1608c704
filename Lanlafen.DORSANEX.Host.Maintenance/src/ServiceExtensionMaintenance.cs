/*
 * Registers the maintenance services in one chained call, so AddMaintenance returns the same
 * collection for further chaining. Profiles get a mapper, a factory and a scoped repository. Rules
 * also get a summary mapper. Rules and versions are each wired through AddEntityWithGrid with
 * their factory and mapper types, and then get scoped repositories.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Maintenance;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public static class ServiceExtensionMaintenance
    {
        public static IServiceCollection AddMaintenance(this IServiceCollection serviceCollection)
        {
            return serviceCollection
                .AddEntityMapper<MaintenanceProfileMapper, MaintenanceProfile, MaintenanceProfileViewModel>()
                .AddEntityFactory<MaintenanceProfileFactory, MaintenanceProfile, MaintenanceProfileInputModel>()
                .AddScoped<IMaintenanceProfileRepository, MaintenanceProfileRepository>()

                .AddEntityMapper<MaintenanceRuleSummaryMapper, MaintenanceRule, MaintenanceRuleSummaryViewModel>()

                .AddEntityWithGrid<MaintenanceRule, MaintenanceRuleViewModel, MaintenanceRuleInputModel, MaintenanceRuleFactory, MaintenanceRuleMapper>()

                .AddEntityWithGrid<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel, MaintenanceRuleVersionInputModel, MaintenanceRuleVersionFactory, MaintenanceRuleVersionMapper>()
                .AddScoped<IMaintenanceRuleRepository, MaintenanceRuleRepository>()
                .AddScoped<IMaintenanceRuleVersionRepository, MaintenanceRuleVersionRepository>()
                ;
        }
    }
}
