/*
 * Wires the schedule feature into the Microsoft dependency injection container through one
 * extension method on IServiceCollection, which must run before the service provider is built. The
 * notifier and the work-center schedule cache are singletons. The schedule, template, validator
 * and state services are scoped. The analytics service, the period service and the reference-book
 * initializer are transient. Entity mappers, the read-only template entity, and the template,
 * shift-name and shift-break-name entities with extra fields go through the project's own
 * registration helpers, each of which names its entity, models, factory and mapper types.
 */
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Both the notifier and the cache are added as IRuntimeService, so resolving
/// IEnumerable&lt;IRuntimeService&gt; yields both, while resolving a single IRuntimeService returns
/// the later registration, the cache. IScheduleService forwards to the scoped ScheduleService, so
/// within one scope both names give the same instance.
/// </summary>
public static class ScheduleServiceCollectionsExtensions
{
    /// <summary>
    /// Регистрация сервиса для расписания.
    /// </summary>
    public static void AddScheduleServices(this IServiceCollection services)
    {
        // ScheduleNotifier is registered once as a concrete singleton and exposed through several
        // interfaces by resolving that same instance, so events and timers are shared rather than
        // split between separate objects.
        services
            // DORSANEX runtimes
            .AddSingleton<ScheduleNotifier>()
            .AddSingleton<IScheduleNotifier>(x => x.GetRequiredService<ScheduleNotifier>())
            .AddSingleton<IScheduleObservable>(x => x.GetRequiredService<ScheduleNotifier>())
            .AddSingleton<IRuntimeService, ScheduleNotifier>(c => c.GetRequiredService<ScheduleNotifier>())
            .AddScoped<ScheduleService>()
            .AddScoped<IScheduleService>(x => x.GetRequiredService<ScheduleService>())
            .AddScoped<IScheduleTemplateService, ScheduleTemplateService>()
            .AddScoped<IScheduleTemplateValidatorService, ScheduleTemplateValidatorService>()
            .AddSingleton<WorkCenterScheduleCache>()
            .AddSingleton<IWorkCenterScheduleCache>(x => x.GetRequiredService<WorkCenterScheduleCache>())
            .AddSingleton<IRuntimeService, WorkCenterScheduleCache>(c =>
                c.GetRequiredService<WorkCenterScheduleCache>())
            .AddScoped<ScheduleStateProvider>()
            .AddTransient<IDataInitializer, Schedule2ReferenceBooksInitializer>()
            .AddEntityMapper<ScheduleTemplateShiftMapper, ScheduleTemplateShift, ScheduleTemplateShiftModel>()
            .AddEntityMapper<ScheduleTemplateShiftBreakMapper, ScheduleTemplateShiftBreak,
                ScheduleTemplateShiftBreakModel>()
            .AddReadEntity<ScheduleTemplate, ScheduleTemplateBaseModel, ScheduleTemplateBaseMapper>()
            .AddEntityWithExtraFields<ScheduleTemplate, ScheduleTemplateViewModel, ScheduleTemplateViewModel,
                ScheduleTemplateFactory,
                ScheduleTemplateMapper>()
            .AddTransient<IScheduleAnalyticService, ScheduleAnalyticService>()
            .AddTransient<SchedulePeriodService>()
            .AddEntityWithExtraFields<ShiftName, ShiftNameViewModel, ShiftNameInputModel,
                ShiftNameFactory<ShiftNameInputModel>, ShiftNameMapper<ShiftNameViewModel>>()
            .AddEntityWithExtraFields<ShiftBreakName, ShiftBreakNameViewModel, ShiftBreakNameInputModel,
                ShiftBreakNameFactory<ShiftBreakNameInputModel>,
                ShiftBreakNameMapper<ShiftBreakNameViewModel>>();
    }
}
