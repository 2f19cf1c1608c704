/*
 * One attribute read from an OPC UA node: its name, status and value as text, with source and
 * server timestamps.
 */
using System;


namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaNodeAttribute
{

  public string Status { get; set; }

  public string Value { get; set; }

  public string Name { get; set; }
  public DateTime SourceTimeStamp { get; set; }
  public DateTime ServerTimeStamp { get; set; }
}
