namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the Mazak driver instance.
  /// </summary>
  public class MazakSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Item identifier read from the Mazak source.
    /// </summary>
    public string Item { get; set; }

    #endregion
  }
}
