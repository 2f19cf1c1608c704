/*
 * Exposes twenty journal grids over HTTP. Each one is a POST action that takes a JournalFilter
 * from the request body and returns, unchanged, whatever the matching IBaseJournalService<T>
 * produces for it. The controller holds no logic or state of its own beyond the injected services.
 * The constructor stores one service per row type, and each action forwards to exactly one of
 * those fields. Adding a journal therefore takes three coordinated edits: a field, a constructor
 * parameter with its assignment, and an action whose generic argument matches the field's.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Every action here requires an authenticated caller. The class route puts each journal under
/// api/Journals/journal/&lt;Name&gt;, for example POST api/Journals/journal/Downtime.
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class JournalsController : Controller
{
    /// <summary>
    /// Each field is a closed generic service told apart only by its row type, so dependency
    /// injection resolves them independently. A missing registration for any one of them stops the
    /// whole controller from being constructed, not just the action that uses that service.
    /// </summary>
    private readonly IBaseJournalService<ControlProgramEventRecordJournalViewModel> controlProgramEventRecordJournalService;
    /// <summary>
    /// Backs the journal/Downtime action and DowntimeJournalViewModel rows. Its name differs from
    /// both the route and the row type, so a search for the downtime service should look for this
    /// field.
    /// </summary>
    private readonly IBaseJournalService<DowntimeJournalViewModel> downtimeReasonJournalService;
    private readonly IBaseJournalService<DownloadProgramRecordJournalViewModel> downloadProgramRecordJournalService;
    private readonly IBaseJournalService<DownloadSubProgramRecordJournalViewModel> downloadSubProgramRecordJournalService;
    private readonly IBaseJournalService<MachineStateRecordJournalViewModel> machineStateRecordJournalService;
    private readonly IBaseJournalService<SubProgramRecordJournalViewModel> subProgramRecordJournalService;
    private readonly IBaseJournalService<NCSubProgramEventJournalViewModel> nCSubProgramEventJournalService;
    private readonly IBaseJournalService<ProductionConfirmRecordJournalViewModel> productionConfirmRecordJournalService;
    private readonly IBaseJournalService<MachineModeRecordJournalViewModel> machineModeRecordJournalService;
    private readonly IBaseJournalService<MachineModeEventJournalViewModel> machineModeEventJournalService;
    private readonly IBaseJournalService<SignalRecordJournalViewModel> signalRecordJournalService;
    private readonly IBaseJournalService<MessageEventJournalViewModel> messageEventJournalService;
    private readonly IBaseJournalService<ServerStatusRecordJournalViewModel> serverStatusRecordJournalService;
    private readonly IBaseJournalService<MachineStateEventJournalViewModel> machineStateEventJournalService;
    private readonly IBaseJournalService<WorkCenterSwitchedOffStatisticRecordJournalViewModel> workCenterSwitchedOffStatisticRecordJournalService;
    private readonly IBaseJournalService<MachineStatisticsEventJournalViewModel> machineStatisticsEventJournalService;
    private readonly IBaseJournalService<ProcessingProgramRecordJournalViewModel> processingProgramRecordJournalService;
    private readonly IBaseJournalService<NCProgramEventJournalViewModel> nCProgramEventJournalService;
    private readonly IBaseJournalService<OperationDataInputJournalViewModel> operationDataInputJournalService;
    /// <summary>
    /// This row type is IndicatorValidationRecordJournalGridModel, a grid model rather than a view
    /// model, and the matching action's result is typed with it accordingly.
    /// </summary>
    private readonly IBaseJournalService<IndicatorValidationRecordJournalGridModel> indicatorValidationRecordJournalService;

    /// <summary>
    /// The actions use POST so that the JournalFilter can arrive in the request body. Any narrowing
    /// the filter expresses is applied inside GetJournalData, not here, and the result goes back to
    /// the client as the service built it.
    /// </summary>
    [HttpPost("journal/ControlProgramEventRecord")]
    public GridRequestResult<ControlProgramEventRecordJournalViewModel> GetControlProgramEventRecordJournal([FromBody] JournalFilter filter)
        => controlProgramEventRecordJournalService.GetJournalData(filter);

    /// <summary>
    /// Calls downtimeReasonJournalService; the route and action name use only Downtime.
    /// </summary>
    [HttpPost("journal/Downtime")]
    public GridRequestResult<DowntimeJournalViewModel> GetDowntimeJournal([FromBody] JournalFilter filter)
        => downtimeReasonJournalService.GetJournalData(filter);

    /// <summary>
    /// Declared out of step with the field order. This has no effect, because every action has its
    /// own distinct literal route and none of them depends on declaration order.
    /// </summary>
    [HttpPost("journal/OperationDataInput")]
    public GridRequestResult<OperationDataInputJournalViewModel> GetOperationDataInputJournal([FromBody] JournalFilter filter)
        => operationDataInputJournalService.GetJournalData(filter);

    /// <summary>
    /// The program and sub-program download journals are separate services with distinct row types,
    /// so each has its own route and field.
    /// </summary>
    [HttpPost("journal/DownloadProgramRecord")]
    public GridRequestResult<DownloadProgramRecordJournalViewModel> GetDownloadProgramRecordJournal([FromBody] JournalFilter filter)
        => downloadProgramRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/DownloadSubProgramRecord")]
    public GridRequestResult<DownloadSubProgramRecordJournalViewModel> GetDownloadSubProgramRecordJournal([FromBody] JournalFilter filter)
        => downloadSubProgramRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/MachineStateRecord")]
    public GridRequestResult<MachineStateRecordJournalViewModel> GetMachineStateRecordJournal([FromBody] JournalFilter filter)
        => machineStateRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/SubProgramRecord")]
    public GridRequestResult<SubProgramRecordJournalViewModel> GetSubProgramRecordJournal([FromBody] JournalFilter filter)
        => subProgramRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/NCSubProgramEvent")]
    public GridRequestResult<NCSubProgramEventJournalViewModel> GetNCSubProgramEventJournal([FromBody] JournalFilter filter)
        => nCSubProgramEventJournalService.GetJournalData(filter);

    [HttpPost("journal/ProductionConfirmRecord")]
    public GridRequestResult<ProductionConfirmRecordJournalViewModel> GetProductionConfirmRecordJournal([FromBody] JournalFilter filter)
        => productionConfirmRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/MachineModeRecord")]
    public GridRequestResult<MachineModeRecordJournalViewModel> GetMachineModeRecordJournal([FromBody] JournalFilter filter)
        => machineModeRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/MachineModeEvent")]
    public GridRequestResult<MachineModeEventJournalViewModel> GetMachineModeEventJournal([FromBody] JournalFilter filter)
        => machineModeEventJournalService.GetJournalData(filter);

    [HttpPost("journal/SignalRecord")]
    public GridRequestResult<SignalRecordJournalViewModel> GetSignalRecordJournal([FromBody] JournalFilter filter)
        => signalRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/MessageEvent")]
    public GridRequestResult<MessageEventJournalViewModel> GetMessageEventJournal([FromBody] JournalFilter filter)
        => messageEventJournalService.GetJournalData(filter);

    [HttpPost("journal/ServerStatusRecord")]
    public GridRequestResult<ServerStatusRecordJournalViewModel> GetServerStatusRecordJournal([FromBody] JournalFilter filter)
        => serverStatusRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/MachineStateEvent")]
    public GridRequestResult<MachineStateEventJournalViewModel> GetMachineStateEventJournal([FromBody] JournalFilter filter)
        => machineStateEventJournalService.GetJournalData(filter);

    [HttpPost("journal/WorkCenterSwitchedOffStatisticRecord")]
    public GridRequestResult<WorkCenterSwitchedOffStatisticRecordJournalViewModel> GetWorkCenterSwitchedOffStatisticRecordJournal([FromBody] JournalFilter filter)
        => workCenterSwitchedOffStatisticRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/MachineStatisticsEvent")]
    public GridRequestResult<MachineStatisticsEventJournalViewModel> GetMachineStatisticsEventJournal([FromBody] JournalFilter filter)
        => machineStatisticsEventJournalService.GetJournalData(filter);

    [HttpPost("journal/ProcessingProgramRecord")]
    public GridRequestResult<ProcessingProgramRecordJournalViewModel> GetProcessingProgramRecordJournal([FromBody] JournalFilter filter)
        => processingProgramRecordJournalService.GetJournalData(filter);

    [HttpPost("journal/NCProgramEvent")]
    public GridRequestResult<NCProgramEventJournalViewModel> GetNCProgramEventJournal([FromBody] JournalFilter filter)
        => nCProgramEventJournalService.GetJournalData(filter);

    /// <summary>
    /// Clients of this route receive GridRequestResult rows of the grid model type, unlike every
    /// other action here.
    /// </summary>
    [HttpPost("journal/IndicatorValidationRecord")]
    public GridRequestResult<IndicatorValidationRecordJournalGridModel> GetIndicatorValidationRecordJournal([FromBody] JournalFilter filter)
        => indicatorValidationRecordJournalService.GetJournalData(filter);

    /// <summary>
    /// Although declared after the actions, this runs first. ASP.NET Core creates a controller
    /// instance per request and resolves all twenty services each time, even though a request uses
    /// only one of them.
    /// </summary>
    public JournalsController(
        IBaseJournalService<ControlProgramEventRecordJournalViewModel> controlProgramEventRecordJournalService,
        IBaseJournalService<DowntimeJournalViewModel> downtimeReasonJournalService,
        IBaseJournalService<DownloadProgramRecordJournalViewModel> downloadProgramRecordJournalService,
        IBaseJournalService<DownloadSubProgramRecordJournalViewModel> downloadSubProgramRecordJournalService,
        IBaseJournalService<MachineStateRecordJournalViewModel> machineStateRecordJournalService,
        IBaseJournalService<SubProgramRecordJournalViewModel> subProgramRecordJournalService,
        IBaseJournalService<NCSubProgramEventJournalViewModel> nCSubProgramEventJournalService,
        IBaseJournalService<ProductionConfirmRecordJournalViewModel> productionConfirmRecordJournalService,
        IBaseJournalService<MachineModeRecordJournalViewModel> machineModeRecordJournalService,
        IBaseJournalService<MachineModeEventJournalViewModel> machineModeEventJournalService,
        IBaseJournalService<SignalRecordJournalViewModel> signalRecordJournalService,
        IBaseJournalService<MessageEventJournalViewModel> messageEventJournalService,
        IBaseJournalService<ServerStatusRecordJournalViewModel> serverStatusRecordJournalService,
        IBaseJournalService<MachineStateEventJournalViewModel> machineStateEventJournalService,
        IBaseJournalService<WorkCenterSwitchedOffStatisticRecordJournalViewModel> workCenterSwitchedOffStatisticRecordJournalService,
        IBaseJournalService<MachineStatisticsEventJournalViewModel> machineStatisticsEventJournalService,
        IBaseJournalService<ProcessingProgramRecordJournalViewModel> processingProgramRecordJournalService,
        IBaseJournalService<NCProgramEventJournalViewModel> nCProgramEventJournalService,
        IBaseJournalService<OperationDataInputJournalViewModel> operationDataInputJournalService,
        IBaseJournalService<IndicatorValidationRecordJournalGridModel> indicatorValidationRecordJournalService)
    {
        // Every field has a distinct generic argument, so assigning a parameter to the wrong field
        // fails to compile rather than silently wiring the wrong journal.
        this.controlProgramEventRecordJournalService = controlProgramEventRecordJournalService;
        this.downtimeReasonJournalService = downtimeReasonJournalService;
        this.downloadProgramRecordJournalService = downloadProgramRecordJournalService;
        this.downloadSubProgramRecordJournalService = downloadSubProgramRecordJournalService;
        this.machineStateRecordJournalService = machineStateRecordJournalService;
        this.subProgramRecordJournalService = subProgramRecordJournalService;
        this.nCSubProgramEventJournalService = nCSubProgramEventJournalService;
        this.productionConfirmRecordJournalService = productionConfirmRecordJournalService;
        this.machineModeRecordJournalService = machineModeRecordJournalService;
        this.machineModeEventJournalService = machineModeEventJournalService;
        this.signalRecordJournalService = signalRecordJournalService;
        this.messageEventJournalService = messageEventJournalService;
        this.serverStatusRecordJournalService = serverStatusRecordJournalService;
        this.machineStateEventJournalService = machineStateEventJournalService;
        this.workCenterSwitchedOffStatisticRecordJournalService = workCenterSwitchedOffStatisticRecordJournalService;
        this.machineStatisticsEventJournalService = machineStatisticsEventJournalService;
        this.processingProgramRecordJournalService = processingProgramRecordJournalService;
        this.nCProgramEventJournalService = nCProgramEventJournalService;
        this.operationDataInputJournalService = operationDataInputJournalService;
        this.indicatorValidationRecordJournalService = indicatorValidationRecordJournalService;
    }
}
