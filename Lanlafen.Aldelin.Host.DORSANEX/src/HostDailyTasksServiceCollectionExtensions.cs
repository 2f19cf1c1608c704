/*
 * Registers the task scheduler and three daily tasks, each given its own two-part schedule value
 * through AddDailyTask.
 */
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.TaskSchedule;

using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class HostDailyTasksServiceCollectionExtensions
{
	public static IServiceCollection AddHostDailyTasks(this IServiceCollection services)
	{
		return services
			.AddTaskScheduler()
			.AddDailyTask<ClearTask>(new(3, 0))
			.AddDailyTask<ClearDeletedUserEntitiesTask>(new(2, 0))
			.AddDailyTask<ClearIndicatorsTask>(new(2, 30));
	}
}
