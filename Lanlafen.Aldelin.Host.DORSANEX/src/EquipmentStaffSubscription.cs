/*
 * Forwards every event from EquipmentStaffNotificationService to the SignalR client, copying its
 * work center and staff id collections into a response. No filtering is applied, so every
 * subscriber gets every event. Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class EquipmentStaffSubscription(
  EquipmentStaffNotificationService notifier,
  ISignalRClient client,
  EquipmentStaffChangedParams request
) : SignalRSubscription<ISignalRClient, EquipmentStaffChangedParams>(client, request) {
  private IDisposable subscription;

  public override void Subscribe() {
    subscription = notifier.Subscribe(@event => {
      Client.EquipmentStaffChanged(new EquipmentStaffChangedResponse {
        WorkCenterIds = @event.WorkCenterIds,
        StaffIds = @event.StaffIds
      });
    });
  }

  public override void Dispose() {
    subscription?.Dispose();
  }
}
