/*
 * Recursive device description: number, name, class, child devices and text-valued attributes.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaDeviceInfo
{
  public int Number { get; set; }

  public string Name { get; set; }

  public DriverDeviceClass Class { get; set; }

  public OpcUaDeviceInfo[] Children { get; set; }

  public OpcUaDeviceAttributeInfo[] Attributes { get; set; }
}
