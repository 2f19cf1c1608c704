using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
	/// <summary>Driver settings</summary>
	[Serializable]
	[DataContract]
  public class MayakDriverConfigurationInfo : DriverConfigurationInfo
  {
    /// <summary> IP address of DORSANEX server  </summary>
    [DataMember]
    public string DorsanexIpAddress { get; set; }

    /// <summary> Mayak UDP port's number  </summary>
    [DataMember]
    public ushort UdpPort { get; set; }

    /// <summary> Timeout between write and read  </summary>
    [DataMember]
    public int Timeout { get; set; }

    /// <summary>Device IP address </summary>
    [DataMember]
    public string IpAddress { get; set; }

    /// <summary>Login </summary>
    [DataMember]
    public string Login { get; set; }

    /// <summary>Password </summary>
    [DataMember]
    public string Password { get; set; }

    /// <summary> Folder of device config files </summary>
    [DataMember]
    public string ConfigLocation { get; set; }

    /// <summary>Invite name</summary>
    [DataMember]
    public string InviteName { get; set; }

    /// <summary>Promt symbol</summary>
    [DataMember]
    public string PromtSymbol { get; set; }
  }
}
