/*
 * Heidenhain data snapshot settings: the item descriptors to read, plus two serialized durations,
 * ReadPeriod and ReadTimeout.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [Serializable]
  [DataContract]
  public class HeidenhainDataSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    [DataMember]
    public TimeSpan ReadPeriod { get; set; }
    [DataMember]
    public TimeSpan ReadTimeout { get; set; }
    [DataMember]
    public SnapshotItemDescriptorInfo[] Items { get; set; }
  }
}
