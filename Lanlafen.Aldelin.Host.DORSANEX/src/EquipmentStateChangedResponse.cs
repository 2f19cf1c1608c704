/*
 * Reports one equipment's machine state and the record's start time; all three values are
 * required.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStateChangedResponse {
  public required long EquipmentId { get; set; }
  public required MachineStateType State { get; set; }
  public required DateTimeOffset Timestamp { get; set; }
}
