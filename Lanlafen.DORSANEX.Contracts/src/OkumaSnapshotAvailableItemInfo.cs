/*
 * An available snapshot item that also lists the names of its required parameters.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class OkumaSnapshotAvailableItemInfo : SnapshotAvailableItemInfo
{

  public string[] RequiredParameters { get; set; }
}
