/*
 * Reports which features the driver supports and whether the machine can be pinged.
 */
namespace Lanlafen.DORSANEX.Contracts;
public class MachineCapabilities
{
  public DriverSupports DriverSupports { get; set; }

  public bool CanBePinged { get; set; }
}
