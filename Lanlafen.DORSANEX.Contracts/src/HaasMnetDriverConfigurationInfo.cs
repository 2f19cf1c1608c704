/*
 * Adds only an IP address to the base driver configuration.
 */
using System.ComponentModel.DataAnnotations;


namespace Lanlafen.DORSANEX.Contracts;

public class HaasMnetDriverConfigurationInfo : DriverConfigurationInfo
{
  public string IpAddress { get; set; }
}
