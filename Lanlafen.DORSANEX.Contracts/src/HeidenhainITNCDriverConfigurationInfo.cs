using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>Driver settings</summary>
  [Serializable]
  [DataContract]
  public class HeidenhainITNCDriverConfigurationInfo : DriverConfigurationInfo
  {
    /// <summary>TNC ethernet address</summary>
    [DataMember]
    public string Host { get; set; }

    /// <summary> for more information <see href="http://www.ManufacturerManuals.com/download/heidenhain/manual/id.624b072a"/>!. From MANUAL: TNC ethernet port</summary>
    [DataMember]
    public string Port { get; set; }

    /// <summary>Type of Heidenhain CNC</summary>
    [DataMember(
      IsRequired = false, 
      EmitDefaultValue = false)]
    public HeidenhainCncType? CncType { get; set; }

    /// <summary>PLC root password</summary>
    [DataMember]
    public string PlcPassword { get; set; }

    /// <summary>Default Heidenhain CNC programs folder</summary>
    [DataMember]
    public string DefaultProgramsFolder { get; set; }

    /// <summary>Heidenhain snapshot locations</summary>
    [DataMember]
    public List<HeidenhainSnapshotLocationInfo> SnapshotLocations { get; set; }
  }
}
