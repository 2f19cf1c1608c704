/*
 * Pairs an equipment id with the machine state type reported for it.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentSummaryStateChangedResponse {
  public long EquipmentId { get; set; }

  public MachineStateType Type { get; set; }
}
