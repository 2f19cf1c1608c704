namespace Lanlafen.DORSANEX.Contracts;

public interface ISnapshotItemDescriptorInfo
{
  /// <summary>
  /// The name assigned to the item included into the snapshot.
  /// </summary>
  string Name { get; set; }
}
