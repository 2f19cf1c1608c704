/*
 * Pushes the name of the main NC program on one piece of equipment to a SignalR client. Subscribe
 * first looks up the equipment inside a system session to get its driver identifier. If the
 * equipment cannot be obtained, it throws HasNoRightsForEquipment and no listener is created.
 * Otherwise it listens to NC program change events for that driver, previous ones included, and
 * hands each one to Notify. Dispose releases the listener.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class EquipmentProgramNameSubscription(
  IEventSource eventSource,
  IEquipmentDataService equipmentService,
  ISystemSessionExecutor systemSessionExecutor,
  ISignalRClient client,
  EquipmentProgramNameChangedParams request
) : SignalRSubscription<ISignalRClient, EquipmentProgramNameChangedParams>(client, request) {
  private readonly IEventSource eventSource = eventSource;
  private readonly IEquipmentDataService equipmentDataService = equipmentService;
  private readonly ISystemSessionExecutor systemSessionExecutor = systemSessionExecutor;
  /// <summary>
  /// Null until Subscribe gets past the equipment check, which is why Dispose uses a
  /// null-conditional call.
  /// </summary>
  private IDisposable subscription;

  public override void Subscribe() {
    var driverIdentifier = systemSessionExecutor.Execute(() => {
      if (!equipmentDataService.TryGetAvailableEquipment<EquipmentThinModel>(Request.EquipmentId,
            out var equipment)) throw new HasNoRightsForEquipment(Request.EquipmentId);
      return equipment.DriverIdentifier;
    });
    // The driver filter relies on driverIdentifier from the lookup above, so the lookup must run
    // first.
    subscription =
      eventSource.EventsIncludingPreviousOf<ObjectChanged<Lanlafen.DORSANEX.EventManager.NCProgramEventInfo>>()
        .WithDriverId(driverIdentifier)
        .Subscribe(Notify);
  }

  private void Notify(ObjectChanged<Lanlafen.DORSANEX.EventManager.NCProgramEventInfo> x) {
    // Only MainProgram is read from the new value; the equipment id comes from the request, not
    // from the event.
    Client.EquipmentProgramNameChanged(new EquipmentProgramNameChangedResponse {
      EquipmentId = Request.EquipmentId,
      ProgramName = x.NewValue.MainProgram
    });
  }

  public override void Dispose() {
    subscription?.Dispose();
  }
}
