using System;
namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents a configuration object for a snapshot of items managed by the Fanuc driver instance.
  /// </summary>
  public class FanucSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasDependentArgumentsInfo
  {
    #region Properties

    /// <summary>
    /// Reads one function with dependent arguments instead of an item list.
    /// </summary>
    public TimeSpan ReadPeriod { get; set; }

    public TimeSpan ReadTimeout { get; set; }

    public string FunctionName { get; set; }

    public DependentArgumentConfigurationInfo[] DependentArguments { get; set; }

    #endregion
  }
}
