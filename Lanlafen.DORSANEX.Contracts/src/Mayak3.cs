/*
 * Describes what a Mayak driver exposes: a list of available items, where Mayak entries can also
 * carry an address and a description.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>Declaration of a driver structure</summary>
  [DataContract]
  public class MayakDriverStructureInfo : DriverStructureInfo
  {
    /// <summary>
    /// The array is typed by the base item class, so MayakSnapshotAvailableItemInfo instances fit
    /// in it.
    /// </summary>
    [DataMember]
    public SnapshotAvailableItemInfo[] Items { get; set; }
  }

  [DataContract]
  public class MayakSnapshotAvailableItemInfo : SnapshotAvailableItemInfo
  {
    /// <summary>Item address</summary>
    [DataMember]
    public string Address { get; set; }
    /// <summary>Item description</summary>
    [DataMember]
    public string Description { get; set; }
  }
}
