/*
 * Exposes the driver's command descriptions as its structure.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class HaasNextGenerationDriverStructureInfo : DriverStructureInfo
{
  public HaasNextGenerationDescriptionInfo[] Commands { get; set; }
}
