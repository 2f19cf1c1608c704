namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the Dornier driver instance.
  /// </summary>
  public class DornierSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
  }
}
