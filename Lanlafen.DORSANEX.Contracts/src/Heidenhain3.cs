using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>Declaration of a driver structure</summary>
  [DataContract]
  public class HeidenhainDriverStructureInfo : DriverStructureInfo
  {
    /// <summary>Collection of available functions</summary>
    [DataMember]
    public HeidenhainFunctionDescriptionInfo[] Functions { get; set; }
    /// <summary>
    /// Data items that can be chosen for periodic reading on this controller.
    /// </summary>
    [DataMember]
    public SnapshotAvailableItemInfo[] DataEntries { get; set; }
    /// <summary>
    /// Separator text used with the data entries; its use is outside these types.
    /// </summary>
    [DataMember]
    public string Delimiter { get; set; }
  }

  /// <summary>
  /// A named, typed argument with a description, used to describe function inputs or outputs.
  /// </summary>
  [DataContract]
  public class HeidenhainTypedItemInfo
  {
    /// <summary>The name of a argument</summary>
    [DataMember]
    public string Name { get; set; }
    /// <summary>Type of argument</summary>
    [DataMember]
    public TypedValueTypeInfo Type { get; set; }
    /// <summary>Argument description</summary>
    [DataMember]
    public string Description { get; set; }
  }
}
