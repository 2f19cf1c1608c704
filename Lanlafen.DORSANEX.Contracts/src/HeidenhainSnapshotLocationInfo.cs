using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>Driver settings</summary>
  [Serializable]
  [DataContract]
  public class HeidenhainSnapshotLocationInfo
  {
    /// <summary>Heidenhain snapshot location name (for logging)</summary>
    [DataMember]
    public string Name { get; set; }

    /// <summary>Heidenhain device Class code</summary>
    [DataMember]
    public DriverDeviceClass Class { get; set; }

    /// <summary>Heidenhain device Number</summary>
    [DataMember]
    public int Number { get; set; }

    /// <summary>Heidenhain device Value</summary>
    [DataMember]
    public string Value { get; set; }
  }
}
