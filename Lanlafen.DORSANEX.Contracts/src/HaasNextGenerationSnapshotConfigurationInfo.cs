using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents a configuration object for a snapshot of items managed by the HaasNextGeneration driver instance.
  /// </summary>
  public class HaasNextGenerationSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    #region Properties

    /// <summary>
    /// Items read every ReadPeriod; this snapshot sets no timeout.
    /// </summary>
    public SnapshotItemDescriptorInfo[] Items { get; set; }

    public TimeSpan ReadPeriod { get; set; }

    #endregion
  }
}
