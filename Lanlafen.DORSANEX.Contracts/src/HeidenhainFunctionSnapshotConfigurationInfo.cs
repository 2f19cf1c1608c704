/*
 * Heidenhain function snapshot settings: a single function chosen by FunctionName instead of a
 * list of items, with its dependent arguments, a read period and a read timeout.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
	[Serializable]
	[DataContract]
  public class HeidenhainFunctionSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasDependentArgumentsInfo
  {
    /// <summary>Snapshot period</summary>
    [DataMember]
    public TimeSpan ReadPeriod { get; set; }
    /// <summary>Snapshot timeout</summary>
    [DataMember]
    public TimeSpan ReadTimeout { get; set; }

    /// <summary> Function descriptor </summary>
    [DataMember]
    public string FunctionName { get; set; }

    /// <summary>
    /// Stays null unless it is set, because arrays default to null.
    /// </summary>
    [DataMember]
    public DependentArgumentConfigurationInfo[] DependentArguments { get; set; }
  }
}
