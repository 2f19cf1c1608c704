/*
 * Exposes the driver's available snapshot items using the base item type.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class VseDriverStructureInfo : DriverStructureInfo
{
  public SnapshotAvailableItemInfo[] Items { get; set; }
}
