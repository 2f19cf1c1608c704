namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the MayerAndCie driver instance.
  /// </summary>
  public class MayerAndCieSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
  }
}
