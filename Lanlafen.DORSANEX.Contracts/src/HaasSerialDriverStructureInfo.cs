/*
 * Exposes the driver's command descriptions as its structure.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class HaasSerialDriverStructureInfo : DriverStructureInfo
{
  public HaasSerialDescriptionInfo[] Commands { get; set; }
}
