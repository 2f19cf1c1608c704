using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.DowntimeClassification;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.DynamicsOfDowntimeReasons;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.FrequencyDuration;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.TimeFund;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.WorkCenterStates;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.Workload;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.WorkloadWithDowntimeReasons;
using Lanlafen.DORSANEX.Host.Analytics.Analytics.WorkloadWithProduction;
using Lanlafen.DORSANEX.Host.Analytics.Providers.ChannelState;
using Lanlafen.DORSANEX.Host.Analytics.Providers.ControlProgram;
using Lanlafen.DORSANEX.Host.Analytics.Providers.DowntimeReason;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Job;
using Lanlafen.DORSANEX.Host.Analytics.Providers.MachineMode;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Messages;
using Lanlafen.DORSANEX.Host.Analytics.Providers.ProductionConfirm;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Subprogram;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterExtendedState;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterState;

namespace Lanlafen.DORSANEX.Host.Analytics;

/// <summary>
/// Registers the analytics behind AnalyticsController and the record providers they read through,
/// as the web host calls it. All are scoped: they read the request's database context.
/// </summary>
public static class AnalyticsServiceCollectionExtensions
{
    public static IServiceCollection AddAnalyticsServices(this IServiceCollection services)
    {
        return services
            // Providers
            .AddScoped<ChannelStateRecordProvider>()
            .AddScoped<ControlProgramRecordProvider>()
            .AddScoped<DowntimeReasonRecordProvider>()
            .AddScoped<JobTimeSegmentProvider>()
            .AddScoped<MachineModeRecordProvider>()
            .AddScoped<MessagesRecordProvider>()
            .AddScoped<ProductionConfirmRecordProvider>()
            .AddScoped<SubprogramRecordProvider>()
            .AddScoped<WorkCenterExtendedStateSegmentProvider>()
            .AddScoped<WorkCenterStateRecordProvider>()
            // Analytics
            .AddScoped<IDowntimeClassificationAnalytic, DowntimeClassificationAnalytic>()
            .AddScoped<IDynamicsOfDowntimeReasonsAnalytic, DynamicsOfDowntimeReasonsAnalytic>()
            .AddScoped<IFrequencyDurationAnalytic, FrequencyDurationAnalytic>()
            .AddScoped<ITimeFundAnalytic, TimeFundAnalytic>()
            .AddScoped<IWorkCenterStatesAnalytic, WorkCenterStatesAnalytic>()
            .AddScoped<IWorkloadAnalytic, WorkloadAnalytic>()
            .AddScoped<IWorkloadWithDowntimeReasonsAnalytic, WorkloadWithDowntimeReasonsAnalytic>()
            .AddScoped<IWorkloadWithProductionAnalytic, WorkloadWithProductionAnalytic>();
    }
}
