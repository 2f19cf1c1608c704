/*
 * Base for the driver-specific snapshot item descriptors, with a virtual Name that subclasses may
 * override, as the OPC UA descriptor does. The JSON inheritance converter reads the type
 * discriminator and picks the concrete class from the KnownType list. A descriptor array typed as
 * the base therefore still deserializes into driver-specific subclasses.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// A new descriptor subclass must be added to this list, or its serialized form cannot be turned
  /// back into that subclass.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(DockSnapshotItemDescriptorInfo))]
  [KnownType(typeof(DornierSnapshotItemDescriptorInfo))]
  [KnownType(typeof(FanucSnapshotItemDescriptorInfo))]
  [KnownType(typeof(HaasMnetSnapshotItemDescriptorInfo))]  
  [KnownType(typeof(HaasNextGenerationSnapshotItemDescriptorInfo))]
  [KnownType(typeof(HaasSerialSnapshotItemDescriptorInfo))]
  [KnownType(typeof(IfmSnapshotItemDescriptorInfo))]
  [KnownType(typeof(MayerAndCieSnapshotItemDescriptorInfo))]
  [KnownType(typeof(MazakSnapshotItemDescriptorInfo))]
  [KnownType(typeof(MitsubishiSnapshotItemDescriptorInfo))]
  [KnownType(typeof(MtConnectSnapshotItemDescriptorInfo))]
  [KnownType(typeof(OkumaSnapshotItemDescriptorInfo))]
  [KnownType(typeof(OpcUaSnapshotItemDescriptorInfo))]
  [KnownType(typeof(SiemensAdvancedSnapshotItemDescriptorInfo))]
  [KnownType(typeof(SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo))]
  [KnownType(typeof(SiemensOperateSnapshotItemDescriptorInfo))]
  public class SnapshotItemDescriptorInfo : ISnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Indicates the name assigned to the item included into the snapshot.
    /// </summary>
    public virtual string Name { get; set; }

    #endregion
  }
}
