/*
 * Driver configuration that adds an agent host and a 16-bit agent port.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class MazakDriverConfigurationInfo : DriverConfigurationInfo
{
  public string AgentHost { get; set; }

  public ushort AgentPort { get; set; }
}
