/*
 * Exposes each journal as a POST endpoint under api/Journals/journal/..., and every endpoint
 * requires an authenticated user through the class-level [Authorize]. Every action takes a
 * JournalFilter from the JSON body and asks the container for the IBaseJournalService closed over
 * that journal's row type. It then returns the service's GridRequestResult unchanged as the
 * response body. The controller holds no state and adds no logic, so selection and mapping of rows
 * happen entirely in the per-journal service. Adding a journal means registering a service for its
 * row type and adding an action shaped like these.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Основной контроллер для журналов.
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class JournalsController : Controller
{
	#region Журнал событий управляющих программ

	/// <summary>
	/// POST is used because the filter travels in the request body; [controller] resolves to
	/// Journals, so the full path is api/Journals/journal/ControlProgramEventRecord.
	/// </summary>
	[HttpPost]
	[Route("journal/ControlProgramEventRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<ControlProgramEventRecordJournalViewModel> GetControlProgramEventRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<ControlProgramEventRecordJournalViewModel> service)
	{
		// The class has no [ApiController], so an empty or unreadable body is not rejected up
		// front and filter can reach the service as null.
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал простоев

	/// <summary>
	/// If no IBaseJournalService&lt;DowntimeJournalViewModel&gt; is registered, resolving the
	/// [FromServices] parameter throws before this body runs.
	/// </summary>
	[HttpPost]
	[Route("journal/Downtime")]
	public global::DORSANEX.Core.Grid.GridRequestResult<DowntimeJournalViewModel> GetDowntimeJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<DowntimeJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал событий ввода данных оператором

	/// <summary>
	/// The client chooses the journal by route segment and the server by type argument, so the two
	/// must be changed together.
	/// </summary>
	[HttpPost]
	[Route("journal/OperationDataInput")]
	public global::DORSANEX.Core.Grid.GridRequestResult<OperationDataInputJournalViewModel> GetOperationDataInputJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<OperationDataInputJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей загрузки управляющих программ

	/// <summary>
	/// Control-program downloads here and subprogram downloads in the next action are separate
	/// journals with separate row types and services.
	/// </summary>
	[HttpPost]
	[Route("journal/DownloadProgramRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<DownloadProgramRecordJournalViewModel> GetDownloadProgramRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<DownloadProgramRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей загрузки подпрограмм

	/// <summary>
	/// Path api/Journals/journal/DownloadSubProgramRecord, served by the service registered for
	/// DownloadSubProgramRecordJournalViewModel.
	/// </summary>
	[HttpPost]
	[Route("journal/DownloadSubProgramRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<DownloadSubProgramRecordJournalViewModel> GetDownloadSubProgramRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<DownloadSubProgramRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей изменения состояния станка

	/// <summary>
	/// Machine state has two journals: records here, and events at journal/MachineStateEvent
	/// further down, each with its own service.
	/// </summary>
	[HttpPost]
	[Route("journal/MachineStateRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MachineStateRecordJournalViewModel> GetMachineStateRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<MachineStateRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей интервалов работ подпрограмм

	/// <summary>
	/// Sub-program intervals as records; the matching events are a separate journal at
	/// journal/NCSubProgramEvent.
	/// </summary>
	[HttpPost]
	[Route("journal/SubProgramRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<SubProgramRecordJournalViewModel> GetSubProgramRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<SubProgramRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал событий интервалов работ подпрограммы

	[HttpPost]
	[Route("journal/NCSubProgramEvent")]
	public global::DORSANEX.Core.Grid.GridRequestResult<NCSubProgramEventJournalViewModel> GetNCSubProgramEventJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<NCSubProgramEventJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей подтверждений выпуска

	[HttpPost]
	[Route("journal/ProductionConfirmRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<ProductionConfirmRecordJournalViewModel> GetProductionConfirmRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<ProductionConfirmRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей режимов работы станка

	/// <summary>
	/// Machine mode records here and machine mode events in the next action are distinct journals,
	/// though the filter type is the same.
	/// </summary>
	[HttpPost]
	[Route("journal/MachineModeRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MachineModeRecordJournalViewModel> GetMachineModeRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<MachineModeRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал событий режимов работ станка

	[HttpPost]
	[Route("journal/MachineModeEvent")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MachineModeEventJournalViewModel> GetMachineModeEventJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<MachineModeEventJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей значений сигнала

	/// <summary>
	/// Signal value records use the same filter and result shape as every other journal in this
	/// controller.
	/// </summary>
	[HttpPost]
	[Route("journal/SignalRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<SignalRecordJournalViewModel> GetSignalRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<SignalRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей событий сообщений

	[HttpPost]
	[Route("journal/MessageEvent")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MessageEventJournalViewModel> GetMessageEventJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<MessageEventJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей значений сигнала состояния сервера

	/// <summary>
	/// Server status records go through the same per-type service lookup as the machine journals.
	/// </summary>
	[HttpPost]
	[Route("journal/ServerStatusRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<ServerStatusRecordJournalViewModel> GetServerStatusRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<ServerStatusRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал событий состояния станка

	[HttpPost]
	[Route("journal/MachineStateEvent")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MachineStateEventJournalViewModel> GetMachineStateEventJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<MachineStateEventJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей об выключении станка

	/// <summary>
	/// The service class in this project for this row type lists a statistic when the switched-off
	/// record it belongs to overlaps the filter's time range.
	/// </summary>
	[HttpPost]
	[Route("journal/WorkCenterSwitchedOffStatisticRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<WorkCenterSwitchedOffStatisticRecordJournalViewModel> GetWorkCenterSwitchedOffStatisticRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<WorkCenterSwitchedOffStatisticRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	/// <summary>
	/// Sits in the switched-off region but has its own path, journal/MachineStatisticsEvent, and
	/// its own row type and service.
	/// </summary>
	[HttpPost]
	[Route("journal/MachineStatisticsEvent")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MachineStatisticsEventJournalViewModel> GetMachineStatisticsEventJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<MachineStatisticsEventJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей интервалов управляющих программ (обработки)

	/// <summary>
	/// Control-program processing intervals as records; the corresponding events are served at
	/// journal/NCProgramEvent.
	/// </summary>
	[HttpPost]
	[Route("journal/ProcessingProgramRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<ProcessingProgramRecordJournalViewModel> GetProcessingProgramRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<ProcessingProgramRecordJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал событий интервалов управляющей программы (обработки)

	[HttpPost]
	[Route("journal/NCProgramEvent")]
	public global::DORSANEX.Core.Grid.GridRequestResult<NCProgramEventJournalViewModel> GetNCProgramEventJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<NCProgramEventJournalViewModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей состояния доверия показателей

	/// <summary>
	/// This journal's row type is a GridModel rather than a ViewModel; the generic argument must
	/// match the registered service exactly, or resolution fails.
	/// </summary>
	[HttpPost]
	[Route("journal/IndicatorValidationRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<IndicatorValidationRecordJournalGridModel> GetIndicatorValidationRecordJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<IndicatorValidationRecordJournalGridModel> service)
	{
		return service.GetJournalData(filter);
	}

	#endregion

	#region Журнал записей обслуживания

	/// <summary>
	/// This is the journal-style read of maintenance records. Editing goes through
	/// MaintenanceRecordsController at api/MaintenanceRecord/records, whose path does not collide
	/// with this one.
	/// </summary>
	[HttpPost]
	[Route("journal/MaintenanceRecord")]
	public global::DORSANEX.Core.Grid.GridRequestResult<MaintenanceRecordViewModel> GetMaintenanceRecordsJournal([FromBody] JournalFilter filter, [FromServices] IBaseJournalService<MaintenanceRecordViewModel> service)
	{
		return service.GetJournalData(filter);
	}
	#endregion

}
