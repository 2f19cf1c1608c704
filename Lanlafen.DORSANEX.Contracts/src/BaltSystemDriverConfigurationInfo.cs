using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
	/// <summary>Driver settings</summary>
	[Serializable]
	[DataContract]
  public class BaltSystemDriverConfigurationInfo : DriverConfigurationInfo
  {
    /// <summary>Folder watched for the controller's files</summary>
    [DataMember]
    public string MonitoringFolder { get; set; }

    /// <summary>Device host</summary>
    [DataMember]
    public string Host { get; set; }

    /// <summary>Login</summary>
    [DataMember]
    public string Username { get; set; }

    /// <summary>Password</summary>
    [DataMember]
    public string Password { get; set; }

    /// <summary>Number of log files kept</summary>
    [DataMember]
    public int LogRetentionFiles { get; set; }
  }
}
