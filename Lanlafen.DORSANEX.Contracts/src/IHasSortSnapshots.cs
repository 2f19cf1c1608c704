/*
 * Contract for objects that return their snapshot configurations as an array from SortSnapshots.
 */
namespace Lanlafen.DORSANEX.Contracts;

public interface IHasSortSnapshots
{
  SnapshotConfigurationBaseInfo[] SortSnapshots();
}
