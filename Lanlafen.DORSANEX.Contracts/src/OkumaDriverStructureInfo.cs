/*
 * Lists this driver's available items, each with its required parameters.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class OkumaDriverStructureInfo : DriverStructureInfo
{

  public OkumaSnapshotAvailableItemInfo[] Items { get; set; }
}
