/*
 * Lists the MTConnect items that are available for snapshots.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;

namespace Lanlafen.DORSANEX.Contracts;

public class MtConnectDriverStructureInfo : DriverStructureInfo
{
  public MtConnectSnapshotAvailableItemInfo[] Items { get; set; }
}
