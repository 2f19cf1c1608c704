/*
 * Mayak snapshot settings: the item descriptors to read and the period between reads, with no
 * separate timeout field, unlike the Heidenhain snapshot settings.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [Serializable]
  [DataContract]
  public class MayakSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    /// <summary>Time period for snapshot</summary>
    [DataMember]
    public TimeSpan ReadPeriod { get; set; }

    /// <summary>Items to read</summary>
    [DataMember]
    public SnapshotItemDescriptorInfo[] Items { get; set; }

  }
}
