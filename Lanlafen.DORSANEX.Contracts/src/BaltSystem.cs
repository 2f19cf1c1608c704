using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>Declaration of a driver structure</summary>
  [DataContract]
  public class BaltSystemDriverStructureInfo : DriverStructureInfo
  {
    /// <summary>Collection of processes</summary>
    [DataMember]
    public BaltSystemProcessDescriptionInfo[] Processes { get; set; }
  }

  /// <summary>
  /// Describes one controller process by its number and the event names read for it from a file.
  /// </summary>
  [DataContract]
  public class BaltSystemProcessDescriptionInfo
  {
    /// <summary> The number of a process</summary>
    [DataMember]
    public short Number { get; set; }

    /// <summary>Names of events from a file</summary>
    [DataMember]
    public string[] EventNames { get; set; }
  }
}
