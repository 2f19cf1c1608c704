using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>Driver settings</summary>
  [Serializable]
  [DataContract]
  public class HeidenhainPasswordInfo
  {
    /// <summary>
    /// see item 2 <see href="https://content.helpme-codesys.com/en/CODESYS%20V3/_cds_setting_access_mode.html"/>
    /// </summary>
    [DataMember]
    public string AccessMode { get; set; }

    /// <summary>Master of TNC root password</summary>
    [DataMember]
    public string Password { get; set; }
  }
}
