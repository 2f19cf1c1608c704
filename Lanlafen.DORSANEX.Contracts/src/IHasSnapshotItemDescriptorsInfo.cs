/*
 * Contract for objects that carry a settable array of snapshot item descriptors in Items.
 */
namespace Lanlafen.DORSANEX.Contracts;

public interface IHasSnapshotItemDescriptorsInfo
{
  SnapshotItemDescriptorInfo[] Items {get; set;}
}
