/*
 * Storage unit data together with the id of the zone that contains it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageUnitDto : StorageDtoBase
{
    public long StorageZoneId { get; set; }
}
