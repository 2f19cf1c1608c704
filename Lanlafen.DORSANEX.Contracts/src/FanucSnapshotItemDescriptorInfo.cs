namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the Fanuc driver instance.
  /// </summary>
  public class FanucSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Gets or sets array of integer (32-bit)
    /// </summary>
    public int[] DeviceNumbers { get; set; }

    #endregion
  }
}
