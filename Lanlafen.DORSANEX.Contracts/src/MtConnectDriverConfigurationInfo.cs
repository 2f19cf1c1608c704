/*
 * Driver configuration that adds a single Uri, stored as plain text.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class MtConnectDriverConfigurationInfo : DriverConfigurationInfo
{
  public string Uri { get; set; }
}
