namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the Mitsubishi driver instance.
  /// </summary>
  public class MitsubishiSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Item identifier read from the Mitsubishi controller.
    /// </summary>
    public string Item { get; set; }

    #endregion
  }
}
