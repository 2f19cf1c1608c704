/*
 * Lists the driver's available items alongside an integer array of device counts.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class FanucDriverStructureInfo  : DriverStructureInfo
{
  public string[] Items { get; set; }

  public int[] DeviceCounts { get; set; }
}
