namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the Dock driver instance.
  /// </summary>
  public class DockSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Indicates the url reference to the item to be included in the snapshot.
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// Value type of the item, kept as free text.
    /// </summary>
    public string ValueType { get; set; }

    #endregion
  }
}
