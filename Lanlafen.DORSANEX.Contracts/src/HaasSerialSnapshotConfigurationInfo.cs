using System;
namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents a configuration object for a snapshot of items managed by the HaasSerial driver instance.
  /// </summary>
  public class HaasSerialSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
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
