/*
 * Driver configuration that adds an IP address and a 16-bit port.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class MayerAndCieDriverConfigurationInfo : DriverConfigurationInfo
{
  public string IpAddress { get; set; }

  public ushort Port { get; set; }
}
