using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;
namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the SiemensAdvanced driver instance.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo))]
  public class SiemensAdvancedSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Has its own known-type list so the user-defined subtype can round-trip through JSON.
    /// </summary>
    public string Item { get; set; }

    #endregion
  }
}
