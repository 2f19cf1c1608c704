namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the MtConnect driver instance.
  /// </summary>
  public class MtConnectSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Item identifier read from the MtConnect source.
    /// </summary>
    public string Item { get; set; }

    #endregion
  }
}
