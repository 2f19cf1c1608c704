/*
 * AddTaskScheduler adds the hosted scheduler. AddDailyTask registers the task as a singleton plus
 * a DailyTaskWithRunAt, which the scheduler receives as an IEnumerable.
 */
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.TaskSchedule;

public static class TaskScheduleServiceCollectionExtensions
{
    public static IServiceCollection AddTaskScheduler(this IServiceCollection services)
    {
        return services.AddHostedService<TaskScheduleService>();
    }
    public static IServiceCollection AddDailyTask<T>(this IServiceCollection services, TimeOnly runAt) where T : class, IDailyTask
    {
        return services.AddSingleton<T>()
            .AddSingleton(new DailyTaskWithRunAt(typeof(T), runAt));
    }
}
