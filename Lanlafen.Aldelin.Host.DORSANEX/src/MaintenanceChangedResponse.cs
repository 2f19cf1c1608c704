/*
 * Payload that tells the client whether maintenance is on for a job on a given piece of equipment.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MaintenanceChangedResponse
{
  public required long JobId { get; set; }

  public required long EquipmentId { get; set; }

  public required bool IsMaintenanceOn { get; set; }
}
