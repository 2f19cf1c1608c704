/*
 * Defines per-controller snapshot configurations. Each shares identifier, name, group and snapshot
 * type from SnapshotConfigurationBaseInfo and exposes an Items array of descriptors through
 * IHasSnapshotItemDescriptorsInfo. They differ in timing. Polling types carry a ReadPeriod, and
 * some of them also a ReadTimeout. Subscription types carry either a MinPeriod and MaxPeriod or an
 * integer Interval and Heartbeat. The base class's converter and KnownType list let a base-typed
 * value deserialize to the matching subclass.
 */
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;
using NJsonSchema.Annotations;
using System;
using System.Runtime.Serialization;
using System.Collections.Concurrent;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Polling configuration with a read period only; it has no timeout setting.
  /// </summary>
  public class MayerAndCieSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public SnapshotItemDescriptorInfo[] Items { get; set; }

    public TimeSpan ReadPeriod { get; set; }
  }
  
  /// <summary>
  /// Polling configuration with a read period, plus a Source string alongside the items.
  /// </summary>
  public class MazakSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan ReadPeriod { get; set; }
    public  SnapshotItemDescriptorInfo[] Items { get; set; }
    public  string Source { get; set; }
  }
  
  /// <summary>
  /// Polling configuration with a read period and no timeout setting.
  /// </summary>
  public class MitsubishiSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan ReadPeriod { get; set; }
    public SnapshotItemDescriptorInfo[] Items { get; set; }
  }
  
  /// <summary>
  /// Polling configuration with both a read period and a read timeout.
  /// </summary>
  public class MtConnectSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public SnapshotItemDescriptorInfo[] Items { get; set; }
    public TimeSpan ReadPeriod { get; set; }
    public TimeSpan ReadTimeout { get; set; }
  }
  
  /// <summary>
  /// Subscription settings given as plain ints, unlike the TimeSpan periods used by the other
  /// subscription types. This type does not fix their unit.
  /// </summary>
  public class MtConnectSubscriptionSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public SnapshotItemDescriptorInfo[] Items { get; set; }
    public int Interval { get; set; }
    public int Heartbeat { get; set; }
  }
  
  public class OkumaSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan ReadPeriod { get; set; }
    public TimeSpan ReadTimeout { get; set; }
    public SnapshotItemDescriptorInfo[] Items { get; set; }
  }
  
  /// <summary>
  /// Subscription bounded by MinPeriod and MaxPeriod instead of a fixed read period.
  /// </summary>
  public class OkumaSubscriptionSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan MinPeriod { get; set; }
    public TimeSpan MaxPeriod { get; set; }
    public SnapshotItemDescriptorInfo[] Items { get; set; }
  }
  
  public class SiemensAdvancedRequestSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan ReadPeriod { get; set; }
    public TimeSpan ReadTimeout { get; set; }
    public  SnapshotItemDescriptorInfo[] Items { get; set; }
  }

  /// <summary>
  /// Subscription counterpart to the advanced request type, bounded by MinPeriod and MaxPeriod.
  /// </summary>
  public class SiemensAdvancedSubscriptionSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan MinPeriod { get; set; }
    public TimeSpan MaxPeriod { get; set; }
    public  SnapshotItemDescriptorInfo[] Items { get; set; }
  }
  
  /// <summary>
  /// Polling configuration with period and timeout, plus a ReadType selector drawn from
  /// SiemensOperateSnapshotReadType.
  /// </summary>
  public class SiemensOperateSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan ReadPeriod { get; set; }
    public TimeSpan ReadTimeout { get; set; }
    public SiemensOperateSnapshotReadType ReadType { get; set; }
    public  SnapshotItemDescriptorInfo[] Items { get; set; }
  }

  public class SiemensParameterSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    public TimeSpan ReadPeriod { get; set; }
    public TimeSpan ReadTimeout { get; set; }
    public  SnapshotItemDescriptorInfo[] Items { get; set; }
  }

  /// <summary>
  /// Every subclass must appear in this KnownType list, including VirtualSnapshotConfigurationInfo.
  /// The converter uses the list to map a serialized value back to its type, so an unlisted
  /// subclass cannot be deserialized as itself.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(VirtualSnapshotConfigurationInfo))]
  [KnownType(typeof(SiemensOperateSnapshotConfigurationInfo))]
  [KnownType(typeof(SiemensParameterSnapshotConfigurationInfo))]
  [KnownType(typeof(SiemensAdvancedSubscriptionSnapshotConfigurationInfo))]
  [KnownType(typeof(SiemensAdvancedRequestSnapshotConfigurationInfo))]
  [KnownType(typeof(IfmSnapshotConfigurationInfo))]
  [KnownType(typeof(HaasSerialSnapshotConfigurationInfo))]
  [KnownType(typeof(HaasNextGenerationSnapshotConfigurationInfo))]
  [KnownType(typeof(HaasMnetSnapshotConfigurationInfo))]
  [KnownType(typeof(FanucSnapshotConfigurationInfo))]
  [KnownType(typeof(DornierSnapshotConfigurationInfo))]
  [KnownType(typeof(OkumaSnapshotConfigurationInfo))]
  [KnownType(typeof(OkumaSubscriptionSnapshotConfigurationInfo))]
  [KnownType(typeof(MtConnectSnapshotConfigurationInfo))]
  [KnownType(typeof(MtConnectSubscriptionSnapshotConfigurationInfo))]
  [KnownType(typeof(MitsubishiSnapshotConfigurationInfo))]
  [KnownType(typeof(MazakSnapshotConfigurationInfo))]
  [KnownType(typeof(MayerAndCieSnapshotConfigurationInfo))]
  [KnownType(typeof(OpcUaSnapshotConfigurationInfo))]
  public class SnapshotConfigurationBaseInfo
  {
    public Guid Identifier { get; set; }
    public string Name { get; set; }
    public string Group { get; set; }
    /// <summary>
    /// An enum kept separately from the CLR subclass; nothing here checks that the two agree.
    /// </summary>
    public DorsanexSnapshotType Type { get; set; }
  }
}
