/*
 * Base for the items a driver exposes for snapshots: a name and whether the entry is a node.
 * Known-type and JSON inheritance settings keep the concrete subtype when an item is serialized
 * through this base.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(SiemensSnapshotAvailableItemInfo))]
[KnownType(typeof(MtConnectSnapshotAvailableItemInfo))]
[KnownType(typeof(OkumaSnapshotAvailableItemInfo))]
public class SnapshotAvailableItemInfo
{

  public string Name { get; set; }

  public bool IsNode { get; set; }
}
