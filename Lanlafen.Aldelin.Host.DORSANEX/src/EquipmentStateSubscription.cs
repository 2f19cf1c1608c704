/*
 * Streams machine state records for a chosen set of equipment to a SignalR client. Subscribe
 * copies the requested ids into a set, then listens to state record events, previous ones
 * included. OnNext forwards only records whose equipment id is in that set.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class EquipmentStateSubscription(
  IEventSource eventSource,
  ISignalRClient client,
  EquipmentStateChangedParams request
) : SignalRSubscription<ISignalRClient, EquipmentStateChangedParams>(client, request) {
  private readonly IEventSource eventSource = eventSource;
  private IDisposable subscription;
  private HashSet<long> equipmentIds = new();

  public override void Subscribe() {
    // Duplicate ids collapse here, so a request of {3,3,5} becomes {3,5} and each record is sent
    // at most once.
    HashSet<long> list = new();
    foreach (long equipmentId in Request.EquipmentIds) {
      list.Add(equipmentId);
    }
    equipmentIds = list;
    subscription = eventSource.EventsIncludingPreviousOf<EquipmentStateRecordModel>().Subscribe(OnNext);
  }

  private void OnNext(EquipmentStateRecordModel model) {
    // The state record's StartDate is sent as the response Timestamp.
    if (equipmentIds.Contains(model.EquipmentId)) {
      Client.EquipmentStateChanged(new EquipmentStateChangedResponse {
        EquipmentId = model.EquipmentId,
        State = model.Type,
        Timestamp = model.StartDate
      }
      );
    }
  }

  public override void Dispose() {
    subscription?.Dispose();
  }
}
