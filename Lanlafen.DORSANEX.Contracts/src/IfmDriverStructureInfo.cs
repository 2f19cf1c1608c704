/*
 * Exposes the driver's available snapshot items.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class IfmDriverStructureInfo : DriverStructureInfo
{
  public SnapshotAvailableItemInfo[] Items { get; set; }
}
