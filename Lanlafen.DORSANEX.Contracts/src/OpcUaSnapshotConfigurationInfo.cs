/*
 * Snapshot configuration for OPC UA: read period and timeout in milliseconds, item descriptors,
 * and read rules that default to an empty array.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo, IHasReadRules
{
  public int ReadPeriodMs { get; set; }

  public int ReadTimeoutMs { get; set; }

  public SnapshotItemDescriptorInfo[] Items { get; set; }

  public OpcUaReadRule[] ReadRules { get; set; } = Array.Empty<OpcUaReadRule>();
}
