/*
 * Lists the notifications sent to connected SignalR clients; each member takes a single payload
 * object and returns a Task, and the payloads cover machine and equipment state, tickets, jobs,
 * shifts, indicators, program packs, licences and servers.
 */
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISignalRClient
	{
		Task WebNotificationArrived(WebNotificationArrivedResponse data);
		Task MachineStateChanged(MachineStateChangedResponse data);
		Task DorsanexSettingsChanged(DorsanexSettingsChangedResponse data);
		/// <summary>
		/// Ticket notifications come in three kinds: a state change, an added history item and a
		/// general change.
		/// </summary>
		Task TicketStateChanged(TicketStateChangedResponse data);
		Task TicketHistoryItemAdded(TicketHistoryItemAddedResponse data);
		Task TicketChanged(TicketChangedResponse data);
		Task ApprovalRequestChanged(ApprovalRequestChangedResponse data);
		Task EquipmentStateChanged(EquipmentStateChangedResponse data);
		/// <summary>
		/// Job notifications report update progress, a single changed job, and removed jobs.
		/// </summary>
		Task JobsUpdatingProgressChanged(JobsUpdatingProgressChangedResponse data);
		Task JobChanged(JobChangedResponse data);
		Task JobsRemoved(JobsRemovedResponse data);
		Task EquipmentProgramNameChanged(EquipmentProgramNameChangedResponse data);
		Task EquipmentSettingsChanged(EquipmentSettingsChangedResponse data);
		/// <summary>
		/// Shift notifications are split between personal shifts and foreman shifts.
		/// </summary>
		Task PersonalShiftChanged(PersonalShiftChangedResponse data);
		Task ForemanShiftChanged(ForemanShiftChangedResponse data);
		Task EquipmentStaffChanged(EquipmentStaffChangedResponse data);
		/// <summary>
		/// These four report changed event info separately for machine state, machine mode, NC
		/// program and message events.
		/// </summary>
		Task MachineStateEventInfoChanged(MachineStateEventInfoChangedResponse data);
		Task MachineModeEventInfoChanged(MachineModeEventInfoChangedResponse data);
		Task NCProgramEventInfoChanged(NCProgramEventInfoChangedResponse data);
		Task MessageEventInfoChanged(MessageEventInfoChangedResponse data);
		Task IndicatorValueChanged(IndicatorValueChangedResponse data);
		Task MaintenanceChanged(MaintenanceChangedResponse data);
		Task ServerStatusChanged(ServerStatusChangedResponse data);
		Task EquipmentSummaryStateChanged(EquipmentSummaryStateChangedResponse data);
		Task ProcessingProgramModelChanged(ProcessingProgramModelChangedResponse data);
		Task DowntimeAddedOrChanged(DowntimeAddedOrChangedResponse data);
		Task ProductionConfirmRecordAdded(ProductionConfirmRecordAddedResponse data);
		Task ScheduleShiftStarted(ScheduleShiftStartedResponse data);
		Task LicenseStatusChanged(LicenseStatusChangedResponse data);
		Task CustomActionCompleted(CustomActionCompletedResponse data);
		Task WorkCenterCustomDataUpdated(WorkCenterCustomDataUpdatedResponse data);
		/// <summary>
		/// A program pack has a state notification and a separate error notification.
		/// </summary>
		Task ProgramPackStateChanged(ProgramPackStateChangedResponse data);
		Task ProgramPackErrorsOccurred(ProgramPackErrorsOccurredResponse data);
		Task ControlProgramOperationRunChanged(ControlProgramOperationRunChangedResponse data);
		/// <summary>
		/// Indicator validation has both a state notification and a status notification.
		/// </summary>
		Task IndicatorValidationStateChanged(IndicatorValidationStateChangedResponse data);
		Task IndicatorValidationStatusChanged(IndicatorValidationStatusChangedResponse data);
		Task ShiftTargetChanged(ShiftTargetChangedResponse data);
		/// <summary>
		/// Unlike the other members, its parameter type has no Response suffix.
		/// </summary>
		Task MasterRegistrationChanged(MasterRegistrationChanged data);
	}
}
