using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents a configuration object for a snapshot of items managed by the Ifm driver instance.
  /// </summary>
  public class IfmSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    #region Properties

    /// <summary>
    /// Items with read period and timeout, both as TimeSpan.
    /// </summary>
    public SnapshotItemDescriptorInfo[] Items { get; set; }

    public TimeSpan ReadPeriod { get; set; }

    public TimeSpan ReadTimeout { get; set; }

    #endregion
  }
}
