/*
 * Lists available items addressed by service, topic and item, plus a delimiter string.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class SiemensDriverStructureInfo : DriverStructureInfo
{
  public SiemensSnapshotAvailableItemInfo[] Items { get; set; }

  public string Delimiter { get; set; }
}
