/*
 * Exposes the driver's data item descriptions as its structure.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class HaasMnetDriverStructureInfo : DriverStructureInfo
{
  public HaasMnetDescriptionInfo[] DataItems { get; set; }
}
