/*
 * Driver configuration that adds an agent address, a 16-bit agent port and a machine type.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OkumaDriverConfigurationInfo : DriverConfigurationInfo
{
  public string AgentAddress { get; set; }

  public ushort AgentPort { get; set; }

  public MachineType MachineType { get; set; }
}
