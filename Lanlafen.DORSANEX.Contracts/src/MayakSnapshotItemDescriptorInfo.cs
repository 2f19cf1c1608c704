/*
 * Extends the generic item descriptor with a device Address string for Mayak items.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
	[Serializable]
	[DataContract]
  public class MayakSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    [DataMember]
    public string Address { get; set; }
  }
}
