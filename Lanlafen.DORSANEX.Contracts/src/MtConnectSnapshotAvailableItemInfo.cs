/*
 * An available snapshot item extended with MTConnect data item metadata: id, type, subtype, units
 * and category.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class MtConnectSnapshotAvailableItemInfo : SnapshotAvailableItemInfo
{
  public string Id { get; set; }

  public string Type { get; set; }

  public string SubType { get; set; }

  public string Units { get; set; }

  public string Category { get; set; }
}
