/*
 * Declares a flat set of public string constants, each equal to its own identifier text through
 * nameof, so JobsLoadPeriodAfter holds "JobsLoadPeriodAfter". The class has no state, constructor
 * logic or methods. Code can refer to these names as compile-time strings instead of repeating
 * literals. The order of declaration carries no meaning, and no constant depends on another.
 */
namespace DORSANEX.Core.ImportExport;

/// <summary>
/// Only const fields are declared, so an instance would carry no data. Each member is read through
/// the type name, for example ImportExportSettingsResources.Export.
/// </summary>
public class ImportExportSettingsResources
{
	/// <summary>
	/// nameof is evaluated at compile time, so renaming any constant here also changes its string
	/// value. Text that still holds the old name as a literal would then no longer equal it. Public
	/// const values are copied into referencing assemblies when they compile, so those assemblies
	/// need rebuilding to see a changed value.
	/// </summary>
	public const string JobsLoadPeriodAfter = nameof(JobsLoadPeriodAfter);
	public const string Integration = nameof(Integration);
	public const string Job = nameof(Job);
	public const string IndicatorLogFolder = nameof(IndicatorLogFolder);
	public const string OrderStartExport = nameof(OrderStartExport);
	public const string Overtimes = nameof(Overtimes);
	public const string TicketAssignExport = nameof(TicketAssignExport);
	public const string Master = nameof(Master);
	public const string IsPersistent = nameof(IsPersistent);
	public const string RequireCommentForAcceptedOutput = nameof(RequireCommentForAcceptedOutput);
	public const string ExportRenishawIsActive = nameof(ExportRenishawIsActive);
	public const string OrderDetailsExport = nameof(OrderDetailsExport);
	public const string Export = nameof(Export);
	public const string OrderCompleteExport = nameof(OrderCompleteExport);
	public const string OrderOvertimeExport = nameof(OrderOvertimeExport);
	public const string RequireReasonWithUnderproduction = nameof(RequireReasonWithUnderproduction);
	/// <summary>
	/// A member named System is legal, but inside this class body an unqualified System resolves to
	/// this string constant. References to the System namespace within the class would need the
	/// global:: prefix.
	/// </summary>
	public const string System = nameof(System);
	public const string IsEnabled = nameof(IsEnabled);
	public const string Renishaw = nameof(Renishaw);
	public const string TicketCompleteRefuseExport = nameof(TicketCompleteRefuseExport);
	public const string JobsLoadPeriodHoursForMaster = nameof(JobsLoadPeriodHoursForMaster);
	public const string TicketCreateExport = nameof(TicketCreateExport);
	public const string OvertimePercent = nameof(OvertimePercent);
	public const string OvertimeDuration = nameof(OvertimeDuration);
	public const string ExportPath = nameof(ExportPath);
	public const string TicketCompleteExport = nameof(TicketCompleteExport);
	public const string SaveUserActions = nameof(SaveUserActions);
	public const string SaveUserSessions = nameof(SaveUserSessions);
	public const string TicketExport = nameof(TicketExport);
	public const string Module_KpiSettings = nameof(Module_KpiSettings);
	public const string UserName = nameof(UserName);
	/// <summary>
	/// RabbitMQError, RabbitMQ, RabbitMQDone, RabbitMQIn and RabbitMQOut differ only by suffix.
	/// Referring to the constants catches a mistyped name at compile time, while a hand-written
	/// literal would not.
	/// </summary>
	public const string RabbitMQError = nameof(RabbitMQError);
	public const string TicketAssignAcceptExport = nameof(TicketAssignAcceptExport);
	public const string AllowUnknownOutput = nameof(AllowUnknownOutput);
	public const string RenishawExportPath = nameof(RenishawExportPath);
	/// <summary>
	/// The value is the word Password itself, not a credential, because nameof yields only the
	/// identifier text.
	/// </summary>
	public const string Password = nameof(Password);
	public const string QueueName = nameof(QueueName);
	public const string UseScheduleForCalculateJobDuration = nameof(UseScheduleForCalculateJobDuration);
	public const string OperatorMustSplitJobOvertime = nameof(OperatorMustSplitJobOvertime);
	public const string RabbitMQ = nameof(RabbitMQ);
	public const string TicketStartExport = nameof(TicketStartExport);
	public const string OvertimeByOperator = nameof(OvertimeByOperator);
	public const string OrdersExport = nameof(OrdersExport);
	public const string ExportMaintenanceIsActive = nameof(ExportMaintenanceIsActive);
	public const string OrderRemoveExport = nameof(OrderRemoveExport);
	public const string OvertimeCondition = nameof(OvertimeCondition);
	public const string MediaFileFolder = nameof(MediaFileFolder);
	public const string UserActionsAudit = nameof(UserActionsAudit);
	public const string RequireCommentForRejectedOutput = nameof(RequireCommentForRejectedOutput);
	public const string HostName = nameof(HostName);
	public const string JobsLoadPeriodBefore = nameof(JobsLoadPeriodBefore);
	public const string TicketAssignRefuseExport = nameof(TicketAssignRefuseExport);
	public const string DowntimeExport = nameof(DowntimeExport);
	public const string JobCompletionType = nameof(JobCompletionType);
	public const string RabbitMQDone = nameof(RabbitMQDone);
	public const string Operator = nameof(Operator);
	public const string MaintenanceExport = nameof(MaintenanceExport);
	public const string ExportDowntimeIsActive = nameof(ExportDowntimeIsActive);
	public const string Import = nameof(Import);
	public const string RoutingKey = nameof(RoutingKey);
	public const string UserSessionsAudit = nameof(UserSessionsAudit);
	public const string ImportPath = nameof(ImportPath);
	public const string RabbitMQIn = nameof(RabbitMQIn);
	/// <summary>
	/// Like System above, this member hides System.IO.Path inside this class body, so an
	/// unqualified Path here means this string.
	/// </summary>
	public const string Path = nameof(Path);
	public const string TicketCompleteAcceptExport = nameof(TicketCompleteAcceptExport);
	public const string DorsanexUrl = nameof(DorsanexUrl);
	public const string BuildAnswersForExternalRequests = nameof(BuildAnswersForExternalRequests);
	public const string RabbitMQOut = nameof(RabbitMQOut);
	public const string ImportIsActive = nameof(ImportIsActive);
	public const string ProhibitOverproduction = nameof(ProhibitOverproduction);
	public const string VibrationDataFolder = nameof(VibrationDataFolder);
	public const string ExchangeName = nameof(ExchangeName);
	public const string RequireCommentForUnknownOutput = nameof(RequireCommentForUnknownOutput);
	public const string ShowSkippedJobsInOperator = nameof(ShowSkippedJobsInOperator);
	public const string TicketCancelExport = nameof(TicketCancelExport);
	public const string Downtimes = nameof(Downtimes);
	public const string OrderPostponeExport = nameof(OrderPostponeExport);
	public const string OperatorMustOpenPersonalShift = nameof(OperatorMustOpenPersonalShift);
	public const string OrderConfirmProductionExport = nameof(OrderConfirmProductionExport);
	public const string Storage = nameof(Storage);
	public const string OrderSuspendsExport = nameof(OrderSuspendsExport);
	/// <summary>
	/// Identifiers in one class must be unique, and each value equals its identifier, so all values
	/// here are distinct. A new key needs only one more line in the same form.
	/// </summary>
	public const string OperatorCanMoveJobs = nameof(OperatorCanMoveJobs);
}
