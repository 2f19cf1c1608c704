/*
 * Adds a host, a port and a Sensors array of short values to the base driver configuration.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;


namespace Lanlafen.DORSANEX.Contracts;

public class IfmDriverConfigurationInfo : DriverConfigurationInfo
{
  public string Host { get; set; }

  public ushort Port { get; set; }

  public short[] Sensors { get; set; }
}
