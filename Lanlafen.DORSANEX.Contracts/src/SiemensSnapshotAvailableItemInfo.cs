/*
 * An available snapshot item addressed by a service, topic and item.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class SiemensSnapshotAvailableItemInfo : SnapshotAvailableItemInfo
{
  public string Service { get; set; }

  public string Topic { get; set; }

  public string Item { get; set; }
}
