/*
 * Holds a period duration and an array of per-state values.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStates
{
  public long PeriodDuration { get; set; }
  public long[] States { get; set; } = null!;
}
