/*
 * Storage location data together with the id of the unit that contains it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageLocationDto : StorageDtoBase
{
    public long StorageUnitId { get; set; }
}
