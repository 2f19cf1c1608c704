/*
 * Registers the journals with dependency injection in one fluent chain. For each journal view
 * model it first adds a scoped IBaseJournalService implementation under that view model type, then
 * registers read access for the backing entity with a mapper for that view model. Two journals
 * differ: maintenance records also get input model and factory support through a grid
 * registration, and indicator validation uses a plain entity mapper registration. The chain only
 * compiles because each extension call returns an IServiceCollection for the next call.
 */
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// C# requires extension methods to be declared in a static, non-generic top-level class; this
/// class exists to hold AddJournals.
/// </summary>
public static class ServiceExtensionJournals
{
    /// <summary>
    /// Extends IServiceCollection and returns whatever the final call in the chain returns, so a
    /// host can keep chaining after AddJournals. The AddScoped calls add descriptors rather than
    /// try-adding them, so calling this method twice duplicates those registrations. The standard
    /// container then hands the last one to a single resolution, while enumerable resolution sees
    /// both.
    /// </summary>
    public static IServiceCollection AddJournals(this IServiceCollection serviceCollection)
    {
        // The chain holds 21 AddScoped calls, and no two share a closed service type, so no
        // journal service replaces another. Entity names do not always follow journal names: the
        // downtime journal reads DowntimeReason through DowntimeReasonJournalMapper, the work
        // center statistic journal reads EquipmentSwitchedOffStatisticRecord, and operation data
        // input reads DataInputItem. The indicator validation service is keyed by
        // IndicatorValidationRecordJournalGridModel, while its AddEntityMapper call takes the
        // mapper type first and targets IndicatorValidationRecordJournalViewModel.
        return
            serviceCollection
                .AddScoped<IBaseJournalService<MaintenanceRecordViewModel>, MaintenanceRecordJournalService>()
                .AddEntityWithGrid<MaintenanceRecord, MaintenanceRecordViewModel,
                    MaintenanceRecordInputModel, MaintenanceRecordFactory, MaintenanceRecordMapper>()
                .AddScoped<IBaseJournalService<ControlProgramEventRecordJournalViewModel>, ControlProgramEventRecordJournalService>()
                .AddReadEntity<ControlProgramEventRecord, ControlProgramEventRecordJournalViewModel,
                    ControlProgramEventRecordJournalMapper<ControlProgramEventRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<DowntimeJournalViewModel>, DowntimeJournalService>()
                .AddReadEntity<DowntimeReason, DowntimeJournalViewModel,
                    DowntimeReasonJournalMapper<DowntimeJournalViewModel>>()
                .AddScoped<IBaseJournalService<DownloadProgramRecordJournalViewModel>, DownloadProgramRecordJournalService>()
                .AddReadEntity<DownloadProgramRecord, DownloadProgramRecordJournalViewModel,
                    DownloadProgramRecordJournalMapper<DownloadProgramRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<DownloadSubProgramRecordJournalViewModel>, DownloadSubProgramRecordJournalService>()
                .AddReadEntity<DownloadSubProgramRecord, DownloadSubProgramRecordJournalViewModel,
                    DownloadSubProgramRecordJournalMapper<DownloadSubProgramRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<MachineStateRecordJournalViewModel>, MachineStateRecordJournalService>()
                .AddReadEntity<MachineStateRecord, MachineStateRecordJournalViewModel,
                    MachineStateRecordJournalMapper<MachineStateRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<SubProgramRecordJournalViewModel>, SubProgramRecordJournalService>()
                .AddReadEntity<SubProgramRecord, SubProgramRecordJournalViewModel,
                    SubProgramRecordJournalMapper<SubProgramRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<NCSubProgramEventJournalViewModel>, NCSubProgramEventJournalService>()
                .AddReadEntity<NCSubProgramEvent, NCSubProgramEventJournalViewModel,
                    NCSubProgramEventJournalMapper<NCSubProgramEventJournalViewModel>>()
                .AddScoped<IBaseJournalService<ProductionConfirmRecordJournalViewModel>, ProductionConfirmRecordJournalService>()
                .AddReadEntity<ProductionConfirmRecord, ProductionConfirmRecordJournalViewModel,
                    ProductionConfirmRecordJournalMapper<ProductionConfirmRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<MachineModeRecordJournalViewModel>, MachineModeRecordJournalService>()
                .AddReadEntity<MachineModeRecord, MachineModeRecordJournalViewModel,
                    MachineModeRecordJournalMapper<MachineModeRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<MachineModeEventJournalViewModel>, MachineModeEventJournalService>()
                .AddReadEntity<MachineModeEvent, MachineModeEventJournalViewModel,
                    MachineModeEventJournalMapper<MachineModeEventJournalViewModel>>()
                .AddScoped<IBaseJournalService<SignalRecordJournalViewModel>, SignalRecordJournalService>()
                .AddReadEntity<SignalRecord, SignalRecordJournalViewModel,
                    SignalRecordJournalMapper<SignalRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<MessageEventJournalViewModel>, MessageEventJournalService>()
                .AddReadEntity<MessageEvent, MessageEventJournalViewModel,
                    MessageEventJournalMapper<MessageEventJournalViewModel>>()
                .AddScoped<IBaseJournalService<ServerStatusRecordJournalViewModel>, ServerStatusRecordJournalService>()
                .AddReadEntity<ServerStatusRecord, ServerStatusRecordJournalViewModel,
                    ServerStatusRecordJournalMapper<ServerStatusRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<MachineStateEventJournalViewModel>, MachineStateEventJournalService>()
                .AddReadEntity<MachineStateEvent, MachineStateEventJournalViewModel,
                    MachineStateEventJournalMapper<MachineStateEventJournalViewModel>>()
                .AddScoped<IBaseJournalService<WorkCenterSwitchedOffStatisticRecordJournalViewModel>, WorkCenterSwitchedOffStatisticRecordJournalService>()
                .AddReadEntity<EquipmentSwitchedOffStatisticRecord, WorkCenterSwitchedOffStatisticRecordJournalViewModel,
                    WorkCenterSwitchedOffStatisticRecordJournalMapper<WorkCenterSwitchedOffStatisticRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<MachineStatisticsEventJournalViewModel>, MachineStatisticsEventJournalService>()
                .AddReadEntity<MachineStatisticsEvent, MachineStatisticsEventJournalViewModel,
                    MachineStatisticsEventJournalMapper<MachineStatisticsEventJournalViewModel>>()
                .AddScoped<IBaseJournalService<ProcessingProgramRecordJournalViewModel>, ProcessingProgramRecordJournalService>()
                .AddReadEntity<ProcessingProgramRecord, ProcessingProgramRecordJournalViewModel,
                    ProcessingProgramRecordJournalMapper<ProcessingProgramRecordJournalViewModel>>()
                .AddScoped<IBaseJournalService<NCProgramEventJournalViewModel>, NCProgramEventJournalService>()
                .AddReadEntity<NCProgramEvent, NCProgramEventJournalViewModel,
                    NCProgramEventJournalMapper<NCProgramEventJournalViewModel>>()
                .AddScoped<IBaseJournalService<OperationDataInputJournalViewModel>, OperationDataInputJournalService>()
                .AddReadEntity<DataInputItem, OperationDataInputJournalViewModel,
                    OperationDataInputJournalMapper<OperationDataInputJournalViewModel>>()
                .AddScoped<IBaseJournalService<IndicatorValidationRecordJournalGridModel>, IndicatorValidationRecordJournalService>()
                .AddEntityMapper<IndicatorValidationRecordJournalMapper, IndicatorValidationRecord,
                    IndicatorValidationRecordJournalViewModel>();
    }
}
