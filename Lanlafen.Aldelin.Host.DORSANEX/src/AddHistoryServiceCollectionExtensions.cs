/*
 * Registers the history feature in dependency injection: a HistoryOwnerWatcher through AddWatcher,
 * a transient history data service and three scoped history services, returning the same
 * collection so calls can be chained.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using Microsoft.Extensions.DependencyInjection;

public static class AddHistoryServiceCollectionExtensions
{
    public static IServiceCollection AddHistory(this IServiceCollection services)
    {
        return services
            .AddWatcher<HistoryOwnerWatcher>()
            .AddTransient<IHistoryDataService, HistoryDataService>()
			.AddScoped<IHistoryService, DefaultHistoryService>()
			.AddScoped<IProgramModuleHistoryService, ProgramModuleHistoryService>()
			.AddScoped<ITechnologyVersionHistoryService, TechnologyVersionHistoryService>();
    }
}
