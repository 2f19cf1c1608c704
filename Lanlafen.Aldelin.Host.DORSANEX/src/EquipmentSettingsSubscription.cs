/*
 * Sends a client the current settings of one piece of equipment whenever the structural unit
 * notifier publishes a change for it. Subscribe registers a callback that drops actions for other
 * equipment ids and passes matching ones to Notify. Notify reloads the equipment inside a system
 * session, throwing HasNoRightsForEquipment if it cannot be obtained. It then copies every model
 * field into an EquipmentSettingsChangedResponse. Any failure in Notify is logged instead of
 * propagated, and Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class EquipmentSettingsSubscription(
  IStructuralUnitNotifier structuralUnitNotifier,
  IEquipmentDataService equipmentDataService,
  ISystemSessionExecutor systemSessionExecutor,
  ILogger<EquipmentSettingsSubscription> logger,
  ISignalRClient client,
  EquipmentSettingsChangedParams request
) : SignalRSubscription<ISignalRClient, EquipmentSettingsChangedParams>(client, request) {
  /// <summary>
  /// Null until Subscribe runs; Dispose checks for that before disposing.
  /// </summary>
  private IDisposable subscription;

  public override void Subscribe() {
    // The callback is registered by message type alone, so the id filter is applied inside it.
    subscription = structuralUnitNotifier.Subscribe<EquipmentChangedActionDto>(action => {
      // With EquipmentId 7, an action whose Id is 8 returns here and nothing is sent.
      if (Request.EquipmentId != action.Id) {
        return;
      }
      // Exceptions from Notify, including HasNoRightsForEquipment, are caught and logged here, so
      // they do not escape into the notifier's callback.
      try {
        Notify(action);
      }
      catch (Exception e) {
        logger.LogError(e, "Error");
      }
    });
  }

  private void Notify(EquipmentChangedActionDto action) {
    // Only the action's Id is used, so the settings are read afresh from the data service. The
    // read runs through the system session executor with TransactionMode.Normal.
    EquipmentModel item = systemSessionExecutor.Execute(() => {
      if (!equipmentDataService.TryGetAvailableEquipment<EquipmentModel>(action.Id, out var item))
        throw new HasNoRightsForEquipment(action.Id);
      return item;
    }, TransactionMode.Normal);
    // Each response property is assigned from the model property of the same name; a field missing
    // here reaches the client as its default.
    Client.EquipmentSettingsChanged(
      new EquipmentSettingsChangedResponse {
        GroupIds = item.GroupIds,
        Inherit = item.Inherit,
        AvailableToAll = item.AvailableToAll,
        Groups = item.Groups,
        InheritedGroups = item.InheritedGroups,
        InheritedAvailableToAll = item.InheritedAvailableToAll,
        Id = item.Id,
        DepartmentId = item.DepartmentId,
        DepartmentName = item.DepartmentName,
        Name = item.Name,
        Model = item.Model,
        InventoryNumber = item.InventoryNumber,
        Description = item.Description,
        EquipmentGroupIds = item.EquipmentGroupIds,
        EquipmentGroupNames = item.EquipmentGroupNames,
        DriverIdentifier = item.DriverIdentifier,
        ServerId = item.ServerId,
        ServerName = item.ServerName,
        Driverinfo = item.Driverinfo,
        MainChannel = item.MainChannel,
        ReleaseCountingType = item.ReleaseCountingType,
        ParseNcDataType = item.ParseNcDataType,
        NcSystemNameFormatType = item.NcSystemNameFormatType,
        ReleaseDiscreteness = item.ReleaseDiscreteness,
        NormativeReleaseDiscreteness = item.NormativeReleaseDiscreteness,
        ReleaseQualityMark = item.ReleaseQualityMark,
        StaffRoles = item.StaffRoles,
        ThreeDModelId = item.ThreeDModelId,
        ThreeDModelName = item.ThreeDModelName,
        IgnoredInSummaryStateChannels = item.IgnoredInSummaryStateChannels,
        ForemanMustConfirmIncompleteJobClose = item.ForemanMustConfirmIncompleteJobClose,
        ForemanMustConfirmDisorderedJobStart = item.ForemanMustConfirmDisorderedJobStart,
        AllowMultipleTasksSimultaneously = item.AllowMultipleTasksSimultaneously,
        ProhibitedJobStartWhenAnotherJobIsSuspended = item.ProhibitedJobStartWhenAnotherJobIsSuspended,
        AllowMultiplePersonalShifts = item.AllowMultiplePersonalShifts,
        AllowMultipleForemanShifts = item.AllowMultipleForemanShifts,
        UseMachineStatisticsOutput = item.UseMachineStatisticsOutput,
        CounterIncrementType = item.CounterIncrementType,
        Manufacturer = item.Manufacturer,
        ControlSystem = item.ControlSystem,
        SpecifyChannelNumberOnJobStart = item.SpecifyChannelNumberOnJobStart
      });
  }

  public override void Dispose() {
    subscription?.Dispose();
  }
}
