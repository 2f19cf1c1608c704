/*
 * Exposes to authorized SignalR clients a set of hub methods for subscribing to server-side change
 * notifications, plus a keep-alive call. The connection manager, logger and metrics arrive through
 * the primary constructor and go straight to SignalRHubBase. Every subscribe method hands its
 * parameter object to the base Subscribe together with two type arguments, a params type and a
 * subscription type, and returns the Guid that Subscribe produces. KeepAlive only calls the base
 * UpdateKeepAlive.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Under ASP.NET Core authorization this attribute covers the whole hub, so callers who fail
/// authorization can neither connect nor invoke any method here.
/// </summary>
[Authorize]
public class SignalRHub(ISignalRConnectionManager<ISignalRClient> connectionManager, ILogger<SignalRHub> logger, ISignalRSubscriptionsMetrics metrics)
  : SignalRHubBase<ISignalRClient>(connectionManager, logger, metrics)
{
    /// <summary>
    /// Calls the base UpdateKeepAlive and returns an already completed task, since there is no
    /// asynchronous work to wait on.
    /// </summary>
    public Task KeepAlive()
    {
      UpdateKeepAlive();
      return Task.CompletedTask;
    }

    /// <summary>
    /// In every method of this pattern, the first type argument is the params type the client sends
    /// and the second is the subscription type given to Subscribe; the client gets back the Guid
    /// from Subscribe.
    /// </summary>
    public async Task<Guid> OnWebNotificationArrived(WebNotificationArrivedParams param)
    {
      // Because the call is awaited, an exception from Subscribe fails this invocation, and
      // SignalR reports it to the calling client as an error.
      return await Subscribe<WebNotificationArrivedParams, WebNotificationSubscription>(param);
    }

    public async Task<Guid> OnTicketStateChanged(TicketStateChangedParams param)
    {
      return await Subscribe<TicketStateChangedParams, TicketStateSubscription>(param);
    }

    public async Task<Guid> OnTicketHistoryItemAdded(TicketHistoryItemAddedParams param)
    {
      return await Subscribe<TicketHistoryItemAddedParams, TicketHistorySubscription>(param);
    }

    public async Task<Guid> OnTicketChanged(TicketChangedParams param)
    {
      return await Subscribe<TicketChangedParams, TicketChangeSubscription>(param);
    }

    public async Task<Guid> OnDorsanexSettingsChanged(DorsanexSettingsChangedParams param)
    {
      // The subscription type here is DorsanexSettingsSubscription, which is kept separate from the
      // equipment settings subscription further down.
      return await Subscribe<DorsanexSettingsChangedParams, DorsanexSettingsSubscription>(param);
    }

    public async Task<Guid> OnApprovalRequestChanged(ApprovalRequestChangedParams param)
    {
      return await Subscribe<ApprovalRequestChangedParams, ApprovalSubscription>(param);
    }

    public async Task<Guid> OnEquipmentStateChanged(EquipmentStateChangedParams param)
    {
      return await Subscribe<EquipmentStateChangedParams, EquipmentStateSubscription>(param);
    }

    /// <summary>
    /// Pairs are matched by type, not by name, and each params type in this hub appears in exactly
    /// one pair.
    /// </summary>
    public async Task<Guid> OnEquipmentProgramNameChanged(EquipmentProgramNameChangedParams param)
    {
      return await Subscribe<EquipmentProgramNameChangedParams, EquipmentProgramNameSubscription>(param);
    }

    /// <summary>
    /// The equipment settings pair stands on its own, with its own params type and its own
    /// subscription type.
    /// </summary>
    public async Task<Guid> OnEquipmentSettingsChanged(EquipmentSettingsChangedParams param)
    {
      return await Subscribe<EquipmentSettingsChangedParams, EquipmentSettingsSubscription>(param);
    }

    public async Task<Guid> OnForemanShiftChanged(ForemanShiftChangedParams param)
    {
      return await Subscribe<ForemanShiftChangedParams, ForemanShiftSubscription>(param);
    }

    public async Task<Guid> OnEquipmentStaffChanged(EquipmentStaffChangedParams param)
    {
      return await Subscribe<EquipmentStaffChangedParams, EquipmentStaffSubscription>(param);
    }

    public async Task<Guid> OnJobsUpdatingProgressChanged(JobsUpdatingProgressChangedParams param)
    {
      return await Subscribe<JobsUpdatingProgressChangedParams, JobsUpdatingProgressSubscription>(param);
    }

    public async Task<Guid> OnJobChanged(JobChangedParams param)
    {
      // The singular JobChangedParams pairs with the plural JobsChangedSubscription; only the
      // types matter to Subscribe, not whether the names agree.
      return await Subscribe<JobChangedParams, JobsChangedSubscription>(param);
    }

    public async Task<Guid> OnJobsRemoved(JobsRemovedParams param)
    {
      return await Subscribe<JobsRemovedParams, JobsRemovedSubscription>(param);
    }

    public async Task<Guid> OnPersonalShiftChanged(PersonalShiftChangedParams param)
    {
      return await Subscribe<PersonalShiftChangedParams, PersonalShiftSubscription>(param);
    }

    public async Task<Guid> OnMachineStateEventInfoChanged(MachineStateEventInfoChangedParams param)
    {
      return await Subscribe<MachineStateEventInfoChangedParams, MachineStateEventInfoSubscription>(param);
    }

    public async Task<Guid> OnMachineModeEventInfoChanged(MachineModeEventInfoChangedParams param)
    {
      // MachineModeEvenInfoSubscription is the type name as declared; changing the spelling here
      // alone would no longer match a declared type and would not compile.
      return await Subscribe<MachineModeEventInfoChangedParams, MachineModeEvenInfoSubscription>(param);
    }

    public async Task<Guid> OnNCProgramEventInfoChanged(NCProgramEventInfoChangedParams param)
    {
      return await Subscribe<NCProgramEventInfoChangedParams, NCProgramEventInfoSubscription>(param);
    }

    public async Task<Guid> OnMessageEventInfoChanged(MessageEventInfoChangedParams param)
    {
      return await Subscribe<MessageEventInfoChangedParams, MessageEventInfoSubscription>(param);
    }

    public async Task<Guid> OnIndicatorValueChanged(IndicatorValueChangedParams param)
    {
      // The subscription type carries Info in its name while the params type does not; they still
      // form a single pair.
      return await Subscribe<IndicatorValueChangedParams, IndicatorValueInfoSubscription>(param);
    }

    public async Task<Guid> OnMaintenanceChanged(MaintenanceChangedParams param)
    {
      return await Subscribe<MaintenanceChangedParams, MaintenanceSubscription>(param);
    }

    /// <summary>
    /// Returns a Guid like every other subscribe method; KeepAlive is the only method in this hub
    /// that does not.
    /// </summary>
    public async Task<Guid> OnServerStatusChanged(ServerStatusChangedParams param)
    {
      return await Subscribe<ServerStatusChangedParams, ServerStatusSubscription>(param);
    }

    public async Task<Guid> OnEquipmentSummaryStateChanged(EquipmentSummaryStateChangedParams param)
    {
      return await Subscribe<EquipmentSummaryStateChangedParams, EquipmentSummaryStateSubscription>(param);
    }

    public async Task<Guid> OnProcessingProgramModelChanged(ProcessingProgramModelChangedParams param)
    {
      return await Subscribe<ProcessingProgramModelChangedParams, ProcessingProgramModelSubscription>(param);
    }

    public async Task<Guid> OnDowntimeAddedOrChanged(DowntimeAddedOrChangedParams param)
    {
      // Plural DowntimesAddedOrChangedSubscription is paired with singular
      // DowntimeAddedOrChangedParams, another pairing where only the types count.
      return await Subscribe<DowntimeAddedOrChangedParams, DowntimesAddedOrChangedSubscription>(param);
    }

    public async Task<Guid> OnProductionConfirmRecordAdded(ProductionConfirmRecordAddedParams param)
    {
      return await Subscribe<ProductionConfirmRecordAddedParams, ProductionConfirmRecordAddedSubscription>(param);
    }

    public async Task<Guid> OnScheduleShiftStarted(ScheduleShiftStartedParams param)
    {
      return await Subscribe<ScheduleShiftStartedParams, ScheduleShiftStartedSubscription>(param);
    }

    public async Task<Guid> OnLicenseStatusChanged(LicenseStatusChangedParams param)
    {
      return await Subscribe<LicenseStatusChangedParams, LicenseStatusSubscription>(param);
    }

    public async Task<Guid> OnCustomActionCompleted(CustomActionCompletedParams param)
    {
      return await Subscribe<CustomActionCompletedParams, CustomActionSubscription>(param);
    }

    public async Task<Guid> OnWorkCenterCustomDataUpdated(WorkCenterCustomDataUpdatedParams param)
    {
      // The params type says Updated while the subscription type says Update; both are used
      // exactly as declared.
      return await Subscribe<WorkCenterCustomDataUpdatedParams, WorkCenterCustomDataUpdateSubscription>(param);
    }

    public async Task<Guid> OnProgramPackStateChanged(ProgramPackStateChangedParams param)
    {
      return await Subscribe<ProgramPackStateChangedParams, ProgramPackStateSubscription>(param);
    }

    public async Task<Guid> OnProgramPackErrorsOccurred(ProgramPackErrorsOccurredParams param)
    {
      return await Subscribe<ProgramPackErrorsOccurredParams, ProgramPackErrorsSubscription>(param);
    }

    public async Task<Guid> OnControlProgramOperationRunChanged(ControlProgramOperationRunChangedParams param)
    {
      return await Subscribe<ControlProgramOperationRunChangedParams, ControlProgramOperationRunSubscription>(param);
    }

    /// <summary>
    /// Validation state and validation status are separate methods, each with its own params and
    /// subscription types.
    /// </summary>
    public async Task<Guid> OnIndicatorValidationStateChanged(IndicatorValidationStateChangedParams param)
    {
      return await Subscribe<IndicatorValidationStateChangedParams, IndicatorValidationStateSubscription>(param);
    }

    public async Task<Guid> OnIndicatorValidationStatusChanged(IndicatorValidationStatusChangedParams param)
    {
      return await Subscribe<IndicatorValidationStatusChangedParams, IndicatorValidationStatusSubscription>(param);
    }

    /// <summary>
    /// SignalR clients invoke hub methods by name, so adding a notification kind means a new method
    /// here with its own pair, and renaming an existing method changes the name clients must call.
    /// </summary>
    public async Task<Guid> OnShiftTargetChanged(ShiftTargetChangedParams param)
    {
      return await Subscribe<ShiftTargetChangedParams, ShiftTargetChangedSubscription>(param);
    }
}
