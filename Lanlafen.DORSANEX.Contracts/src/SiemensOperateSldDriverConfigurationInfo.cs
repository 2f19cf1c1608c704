/*
 * Driver configuration with host, port, service and topic text, and a tool catalogue flag.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class SiemensOperateSldDriverConfigurationInfo : DriverConfigurationInfo
{
  public string Host { get; set; }

  public int Port { get; set; }

  public string Service { get; set; }

  public string Topic { get; set; }

  public bool UseToolCatalogue { get; set; }
}
