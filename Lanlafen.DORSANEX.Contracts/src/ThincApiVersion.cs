using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Describes thinсAPI version.
/// </summary>
[DataContract]
public enum ThincApiVersion
{
  /// <summary>
  /// Version is undefined.
  /// </summary>
  [EnumMember]
  Unknown,

  /// <summary>
  /// 1.9.1
  /// </summary>
  [EnumMember]
  _1_9_1,

  /// <summary>
  /// 1.12.1 + "deployment" attribute for DeploymentEvents.
  /// </summary>
  [EnumMember]
  _1_12_1,

  /// <summary>
  /// 1.17.2.
  /// </summary>
  [EnumMember]
  _1_17_2,

  /// <summary>
  /// 1.18.0
  /// </summary>
  [EnumMember]
  _1_18_0
}
