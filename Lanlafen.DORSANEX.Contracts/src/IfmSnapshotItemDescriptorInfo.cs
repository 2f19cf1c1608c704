namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the Ifm driver instance.
  /// </summary>
  public class IfmSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
  }
}
