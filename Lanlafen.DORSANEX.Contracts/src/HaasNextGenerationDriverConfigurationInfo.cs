/*
 * Adds the IP address and port used to reach this driver's machine.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace Lanlafen.DORSANEX.Contracts;

public class HaasNextGenerationDriverConfigurationInfo : DriverConfigurationInfo
{
  public string IpAddress { get; set; }

  public UInt16 Port { get; set; }
}
