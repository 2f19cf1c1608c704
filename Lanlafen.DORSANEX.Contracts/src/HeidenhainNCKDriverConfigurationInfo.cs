using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>Driver settings</summary>
  [Serializable]
  [DataContract]
  public class HeidenhainNCKDriverConfigurationInfo : DriverConfigurationInfo
  {
    /// <summary>TNC ethernet address</summary>
    [DataMember]
    public string Host { get; set; }

    /// <summary>See <see href="https://www.manualslib.com/manual/1034027/Heidenhain-Tnc-640-Hsci.html?page=794#manual"/> for more information. From MANUAL: TNC ethernet port</summary>
    [DataMember]
    public string TcpPort { get; set; }

    /// <summary> for more information <see href="http://www.ManufacturerManuals.com/download/heidenhain/manual/id.624b072a"/>!. From MANUAL: TNC ethernet port</summary>
    [DataMember]
    public string RpcPort { get; set; }

    /// <summary>Type of Heidenhain CNC</summary>
    [DataMember]
    public HeidenhainCncType CncType { get; set; }

    /// <summary>Master of TNC root password</summary>
    [DataMember]
    public string MasterPassword { get; set; }

    /// <summary>PLC root password</summary>
    [DataMember]
    public string PlcPassword { get; set; }

    /// <summary>Passwords by access mode</summary>
    [DataMember]
    public HeidenhainPasswordInfo[] Passwords { get; set; }

    /// <summary>Default Heidenhain CNC programs folder</summary>
    [DataMember]
    public string DefaultProgramsFolder { get; set; }

    /// <summary>Heidenhain snapshot locations</summary>
    [DataMember]
    public List<HeidenhainSnapshotLocationInfo> SnapshotLocations { get; set; }
  }
}
