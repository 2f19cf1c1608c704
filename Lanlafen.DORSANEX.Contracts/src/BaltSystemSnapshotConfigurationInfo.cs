/*
 * Snapshot settings for one BaltSystem process: the item descriptors to read, how often to read
 * them, and the process number.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [Serializable]
  [DataContract]
  public class BaltSystemSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    /// <summary>Items to read</summary>
    [DataMember]
    public SnapshotItemDescriptorInfo[] Items { get; set; }

    [DataMember]
    public TimeSpan ReadPeriod { get; set; }

    /// <summary>
    /// Short, the same type as BaltSystemProcessDescriptionInfo.Number.
    /// </summary>
    [DataMember]
    public short ProcessNumber { get; set; }
  }
}
