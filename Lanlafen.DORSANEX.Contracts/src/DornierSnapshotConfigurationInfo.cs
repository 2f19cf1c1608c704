using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents a configuration object for a snapshot of items managed by the Dornier driver instance.
  /// </summary>
  public class DornierSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    #region Properties

    /// <summary>
    /// Read period as a TimeSpan but timeout in milliseconds, unlike the OPC UA snapshot.
    /// </summary>
    public SnapshotItemDescriptorInfo[] Items { get; set; }

    public TimeSpan ReadPeriod { get; set; }

    public int ReadTimeoutMs { get; set; }

    #endregion
  }
}
