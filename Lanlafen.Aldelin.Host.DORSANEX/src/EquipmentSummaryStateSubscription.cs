/*
 * Sends a client the machine state of one piece of equipment each time a state record for it
 * arrives. Subscribe filters the event stream by the requested id. Unlike the other subscriptions
 * here, it asks for events without previous ones.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using System.Reactive.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class EquipmentSummaryStateSubscription(
  IEventSource generalEventSource,
  ISignalRClient client,
  EquipmentSummaryStateChangedParams request
) : SignalRSubscription<ISignalRClient, EquipmentSummaryStateChangedParams>(client, request) {
  private IDisposable subscription;

  private void HandleEquipmentSummaryStateChanged(EquipmentStateRecordModel equipmentStateRecordModel) {
    // Null records and records that already have an EndDate are skipped, so only states that are
    // still open reach the client.
    if (equipmentStateRecordModel == null || equipmentStateRecordModel.EndDate.HasValue) {
      return;
    }

    Client.EquipmentSummaryStateChanged(new EquipmentSummaryStateChangedResponse {
      EquipmentId = equipmentStateRecordModel.EquipmentId,
      Type = equipmentStateRecordModel.Type
    });
  }

  public override void Subscribe() {
    subscription = generalEventSource.EventsOf<EquipmentStateRecordModel>().Where(x => x.EquipmentId == Request.EquipmentId)
      .Subscribe(HandleEquipmentSummaryStateChanged);
  }

  public override void Dispose() {
    subscription?.Dispose();
  }
}
